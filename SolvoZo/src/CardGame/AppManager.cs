using JALTANIA.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace CardGame
{
    //This class handle function that will usually called throughout the scenes
    //Do not put function specific to scenes, create new class for that
    public class AppManager : Sequencer
    {
        public System.Action<Scene> OnSceneChanged;
        public static AppManager Instance;

        bool _isConnectToServer;
        Scene _thisScene;

        private string _tempId;


        private static string _connectionMessage;

        protected override void Awake()
        {
            Instance = this;
            _thisScene = SceneManager.GetActiveScene();
            OnSceneChanged += _onSceneChanged;
            base.Awake();
        }

        void Update()
        {
            Scene activeScene = SceneManager.GetActiveScene();
            if (activeScene != _thisScene)
            {
                if (OnSceneChanged != null)
                    OnSceneChanged(activeScene);
                _thisScene = activeScene;
            }
        }

        void _onSceneChanged(Scene activeScene)
        {
            
        }
    }
}
