/*
 * Declares QQ card combination kinds, with None for no combination.
 */
namespace SolvoZo.Game.QQ
{
    public enum QqCombo
    {
        None,
        SatuBalak,
        DuaBalak,
        TigaBalak,
        QiuQiu,
        MurniBesar,
        MurniKecil,
        EmpatBalak,
        EnamDewa
    }

}
