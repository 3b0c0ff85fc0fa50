/*
 * Defines the QQ_CLIENT_GAME_LOGIC symbol for this file and declares QQGameCallback with no
 * members.
 */
#define QQ_CLIENT_GAME_LOGIC

using Sfs2X;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using SolvoZo.Game.QQ.Messages;
using SmartFoxClient = Sfs2X.SmartFox;

// ReSharper disable TooManyArguments
namespace SolvoZo.Game.QQ.Core
{
    public class QQGameCallback
    {
    }
}
