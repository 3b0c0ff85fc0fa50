/*
 * Drives the bank screen. Enabling it asks the server whether a bank account exists, and the
 * replies switch between the register panel, the PIN-entry panel and the balance panel.
 * Registration and PIN entry both go out as DaftarBank requests, and a successful reply fills the
 * balance panel through UpdateData. Deposits and withdrawals check the amount against the cached
 * BankAccount before sending, and the server's reply replaces that cache. Callbacks are single
 * assignments, so only the most recently enabled instance receives replies.
 */
using CardGame.UI;
using UnityEngine;
using UnityEngine.UI;
using SolvoZo.Network;
using SolvoZo.Network.Messages;
using SolvoZo.Locale.Messages;

public class Bank : MonoBehaviour
{
    /// <summary>
    /// Last balances received from the server; the amount checks in SimpanAmbil and CheckJumlah
    /// compare against them.
    /// </summary>
    public BankAccount bankAccount;
    [Space]
    public GameObject daftar;
    public GameObject masuk;
    public GameObject bank;
    [Space]
    public Toggle simpan;
    public Toggle ambil;
    [Space]
    public Text chipText;
    public Text bankText;
    public InputField jumlah;
    [Space]
    public InputField pin;
    public InputField rePin;
    [Space]
    public InputField pinMasuk;

    /// <summary>
    /// Nothing is sent for an empty field or for an amount above the source balance, which is chips
    /// when simpan is on and the bank balance otherwise. long.Parse throws on text that isn't a
    /// whole number.
    /// </summary>
    public void SimpanAmbil()
    {
        if(jumlah.text.Length > 0)
        {
            long amount = long.Parse(jumlah.text);
            if (simpan.isOn)
            {
                if (amount <= bankAccount.Chips)
                    NetworkManager.SimpanAmbil(amount, simpan.isOn);
            }
            else
            {
                if (amount <= bankAccount.Bank)
                    NetworkManager.SimpanAmbil(amount, simpan.isOn);
            }
        }
    }

    /// <summary>
    /// Clamps the typed amount to the available balance; e.g. with 500 chips and simpan on, typing
    /// 800 rewrites the field to 500.
    /// </summary>
    public void CheckJumlah()
    {
        if(jumlah.text.Length > 0)
        {
            long amount = long.Parse(jumlah.text);

            if (simpan.isOn)
            {
                if(amount > bankAccount.Chips)
                {
                    amount = bankAccount.Chips;
                    jumlah.text = amount.ToString();
                }
            }
            else
            {
                if (amount > bankAccount.Bank)
                {
                    Debug.Log(jumlah.text);
                    amount = bankAccount.Bank;
                    jumlah.text = amount.ToString();
                }
            }
        }
    }

    /// <summary>
    /// Sends the entered PIN through the same DaftarBank request used for registration; the reply
    /// is handled by OnDafarBank.
    /// </summary>
    public void Masuk()
    {
        LoadingPanel.Instance.ShowPanel(Res.Get(ResType.PleaseWait));
        NetworkManager.DaftarBank(pinMasuk.text);
    }

    public void DaftarMasuk()
    {
        // Registration is sent only when both PIN fields match; otherwise nothing happens and no
        // loading panel appears.
        if (rePin.text == pin.text)
        {
            LoadingPanel.Instance.ShowPanel(Res.Get(ResType.PleaseWait));
            NetworkManager.DaftarBank(pin.text);
        }
    }

    private void CekBank()
    {
        LoadingPanel.Instance.ShowPanel(Res.Get(ResType.PleaseWait));
        NetworkManager.CekBankAccount();
    }

    /// <summary>
    /// The "#,##0" format groups thousands, so 1234567 shows as 1,234,567 with the current
    /// culture's separator. Clearing the amount field stops an old value being resent against the
    /// new balances.
    /// </summary>
    private void UpdateData(BankAccount account)
    {
        bank.SetActive(true);
        daftar.SetActive(false);
        masuk.SetActive(false);
        chipText.text = account.Chips.ToString("#,##0");
        bankText.text = account.Bank.ToString("#,##0");
        bankAccount = account;
        jumlah.text = string.Empty;
    }

    private void OnCeckBankAccount(CheckBankMessage message)
    {
        // On failure the panels keep whatever state they already had; the loading panel is hidden
        // either way.
        if (message.IsSuccess)
        {
            daftar.SetActive(false);
            masuk.SetActive(true);
            bank.SetActive(false);
        }
        LoadingPanel.Instance.HidePanel();
    }

    private void OnDafarBank(BankMessage message)
    {
        if (message.IsSuccess)
        {
            UpdateData(message.Account);
        }

        LoadingPanel.Instance.HidePanel();
    }

    private void OnSimpanAmbil(BankMessage message)
    {
        if (message.IsSuccess)
        {
            UpdateData(message.Account);
        }

        LoadingPanel.Instance.HidePanel();
    }

    private void OnEnable()
    {
        // Handlers are assigned before CekBank sends its request so the reply has somewhere to go;
        // plain assignment replaces any previous handler.
        NetworkCallback.OnDaftarBank = OnDafarBank;
        NetworkCallback.OnCheckBankAccount = OnCeckBankAccount;
        NetworkCallback.OnSimpanAmbil = OnSimpanAmbil;
        CekBank();
    }

    private void OnDisable()
    {
        // Clearing the callbacks stops replies reaching this panel while it is disabled.
        NetworkCallback.OnDaftarBank = null;
        NetworkCallback.OnCheckBankAccount = null;
        NetworkCallback.OnSimpanAmbil = null;
    }
}

public class BankAccount
{
    public long Chips;
    public long Bank;
    

    public BankAccount() { }
    /// <summary>
    /// Reads both balances from the "chip" and "bank" long fields of the server object.
    /// </summary>
    public BankAccount(Sfs2X.Entities.Data.ISFSObject data)
    {
        this.Chips = data.GetLong("chip");
        this.Bank = data.GetLong("bank");
    }
}
