/*
 * Base for every server reply wrapper. The constructor checks for an errorCode key: on error it
 * records the code and, while AutoShowErrorDialog is set, hides the loading panel and shows an
 * error popup; otherwise it calls the subclass LoadData and keeps the raw object. Extra
 * constructors build error messages from an Errors value or a text string.
 */
using CardGame.UI;
using Sfs2X.Entities.Data;
using SolvoZo.Enums;

namespace SolvoZo.Network.Messages
{
    public abstract class BaseMessage
    {
        /// <summary>
        /// Error code received from server. Error.None mans success 
        /// </summary>
        public Errors Error { get; protected set; }

        /// <summary>
        /// The original SFSObject sent by server
        /// </summary>
        public SFSObject Raw { get; private set; }

        /// <summary>
        /// Returns <code>true</code> if message is an error, <code>false</code> otherwise
        /// </summary>
        public bool IsError => !IsSuccess;

        /// <summary>
        /// Returns <code>false</code> if message is an error, <code>true</code> otherwise
        /// </summary>
        public bool IsSuccess => Error == Errors.None && string.IsNullOrEmpty(InternalErrorMessage);

        /// <summary>
        /// Local text wins over the code's message, so a string-built error shows that string.
        /// </summary>
        public string ErrorMessage => string.IsNullOrEmpty(InternalErrorMessage)
            ? Error.ToMessage()
            : InternalErrorMessage;
        
        /// <summary>
        /// Static, so turning it off silences popups for every message type until it is set back.
        /// </summary>
        public static bool AutoShowErrorDialog = true;

        protected string InternalErrorMessage;

        protected BaseMessage()
        {
        }

        protected BaseMessage(SFSObject data)
        {
            // On error LoadData is skipped and Raw stays null, so subclass properties keep their
            // defaults.
            if (data.ContainsKey("errorCode"))
            {
                Error = (Errors) data.GetByte("errorCode");
                if (AutoShowErrorDialog)
                {
                    LoadingPanel.Instance.HidePanel();
                    PopupPanel.Instance.Show("Error", ErrorMessage);
                }
            }
            else
            {
                // LoadData runs from the base constructor, before any subclass constructor body.
                LoadData(data);
                Raw = data;
            }
        }

        protected BaseMessage(Errors err)
        {
            Error = err;
            if (AutoShowErrorDialog)
            {
                LoadingPanel.Instance.HidePanel();
                PopupPanel.Instance.Show("Error", ErrorMessage);
            }
        }

        protected BaseMessage(string err)
        {
            InternalErrorMessage = err;
            if (AutoShowErrorDialog)
            {
                LoadingPanel.Instance.HidePanel();
                PopupPanel.Instance.Show("Error", ErrorMessage);
            }
        }

        protected abstract void LoadData(SFSObject data);
    }
}
