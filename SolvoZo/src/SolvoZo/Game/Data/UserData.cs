/*
 * Holds one user's profile from a SmartFox object and keeps an avatar sprite for it. The
 * constructor and Update copy every field. When the photo name changes, the old sprite is
 * destroyed and LoadAvatar starts a coroutine that downloads the picture with up to ten tries.
 * OnDataChanged fires after each Update and again when a download ends, so listeners redraw from
 * the current fields.
 */
using System.Collections;
using Sfs2X.Entities.Data;
using SolvoZo.Helper;
using SolvoZo.Network;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;

namespace SolvoZo.Game.Data
{
    public class UserData
    {
        public UserData(ISFSObject data)
        {
            Update(data);
        }

        public int Id { get; private set; }
        public string Username { get; private set; }
        public long Chip { get; private set; }
        public int Lose { get; private set; }
        public int Win { get; private set; }
        /// <summary>
        /// Derived, so it always equals Win plus Lose.
        /// </summary>
        public int Play { get { return Win + Lose; } }
        public long MaxChip { get; private set; }
        public string Gender { get; private set; }
        public string Name { get; private set; }
        public string Photo { get; private set; }
        public long VipTime { get; private set; }
        public bool IsVip { get { return VipTime > 0; } }
        public string LoginDate { get; private set; }
        public string LoginTime { get; private set; }
        public Sprite Avatar { get; private set; }
        public ISFSObject Raw { get; private set; }

        private bool _loading;
        private readonly UnityEvent _onDataChanged = new UnityEvent();
        public UnityEvent OnDataChanged { get { return _onDataChanged; } }

        public void Update(ISFSObject data)
        {
            Raw = data;
            Id = data.GetInt("id");
            Username = data.GetUtfString("username");
            Chip = data.GetLong("chip");
            Lose = data.GetInt("lose");
            Win = data.GetInt("win");
            MaxChip = data.GetLong("maxChip");
            Name = data.GetUtfString("name");
            Gender = data.GetUtfString("gender");
            LoginDate = data.GetUtfString("date");
            LoginTime = data.GetUtfString("time");
            VipTime = data.GetLong("vipTime");

            var newAvatar = data.GetUtfString("photo");
            // Photo starts null, so the first Update loads the avatar unless the "photo" value is
            // also null.
            if (newAvatar != Photo)
            {
                Object.Destroy(Avatar);
                Avatar = null;
                Photo = newAvatar;
                LoadAvatar();
            }
            _onDataChanged.Invoke();
        }

        /// <summary>
        /// The sprite covers the whole texture, with its pivot at the bottom-left corner.
        /// </summary>
        public void LoadAvatar(Texture2D texture)
        {
            Avatar = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height),
                Vector2.zero);
            _onDataChanged.Invoke();
        }

        /// <summary>
        /// An empty string and the literal string "null" both count as no photo.
        /// </summary>
        public bool AvatarAvailable { get { return !string.IsNullOrEmpty(Photo) && Photo != "null"; } }

        public void LoadAvatar()
        {
            // There is nothing to download, so listeners are told to redraw straight away.
            if (!AvatarAvailable || Avatar != null)
            {
                _onDataChanged.Invoke();
                return;
            }
            // A download is already running, and its end raises the event.
            if (_loading)
                return;
            
            CoroutineRunner.Instance.StartCoroutine(LoadAvatarImpl());
        }

        private IEnumerator LoadAvatarImpl()
        {
            _loading = true;
            var retry = 0;
            while (retry < 10)
            {
                // The host address is read again on each try.
                var url = "http://"+NetworkManager.Instance.Host.Ip()+"/profilepicture/" + Photo;
                using var www = UnityWebRequestTexture.GetTexture(url);
                // Passing false keeps the texture non-readable on the CPU side.
                www.downloadHandler = new DownloadHandlerTexture(false);
                yield return www.SendWebRequest();
                if (www.isNetworkError || www.isHttpError) {
                    Debug.LogWarning("Failed to download profile picture [try "+retry+"]: " + www.error);
                    retry++;
                    continue;
                }

                // A failure while building the sprite also counts as a try.
                try {
                    var texture = ((DownloadHandlerTexture)www.downloadHandler).texture;
                    Avatar = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height),
                        Vector2.zero);
                    break;
                } catch (System.Exception) 
                {
                    Debug.LogWarning("Failed to download profile picture [try "+retry+"]: " + www.error);
                    retry++;
                }
            }
            
            // Raised after a success or after ten failed tries; in the failed case Avatar may
            // still be null.
            _onDataChanged.Invoke();
            _loading = false;
        }
    }
}
