/*
 * Animates a logo with two independent effects driven from Update. A row of light objects toggles
 * in an alternating pattern every litDuration seconds, and two images take turns flickering after
 * random pauses. isFlickering keeps to one flicker coroutine at a time.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using JALTANIA.Unity;

namespace CardGame.UI
{
    public class MainLogoAnim : MonoBehaviour
    {
        [Header("Flicker Animation")]
        public float flickTime;
        public float flickNumMin;
        public float flickNumMax;
        public float flickerWaiTimeMin;
        public float flickerWaiTimeMax;
        public Image Text1;
        public Image Text2;
        [Range(0, 1)] public int firstAnim;
        private bool isFlickering = false;

        [Header("Light Animation")]
        public float litDuration;
        [WideToggle] public bool startState;
        public GameObject[] lightObject;

        private bool m_startState;
        private float m_timer;

        private void Awake()
        {
            // Working copy, so the inspector's startState is left untouched at runtime.
            m_startState = startState;
        }

        void Update()
        {
            if (lightObject != null && lightObject.Length > 0)
            {
                m_timer += Time.deltaTime;
                if (m_timer > litDuration)
                {
                    m_startState = !m_startState;
                    bool state = m_startState;
                    // Neighbouring lights get opposite states. With three lights and m_startState
                    // true the row is on, off, on; the next period it is off, on, off.
                    foreach (GameObject light in lightObject)
                    {
                        light.SetActive(state);
                        state = !state;
                    }
                    // Resets to zero rather than subtracting litDuration, so any frame overshoot
                    // is dropped.
                    m_timer = 0;
                }
            }

            if (Text1 && Text2 && !isFlickering)
                StartCoroutine(Flicker(UnityEngine.Random.Range(flickerWaiTimeMin, flickerWaiTimeMax)));
        }


        IEnumerator Flicker(float waitTime)
        {
            // Set before the first yield, which runs inside StartCoroutine, so the next Update
            // sees the flag and starts no second coroutine.
            isFlickering = true;
            yield return new WaitForSeconds(waitTime);

            // The float range is truncated to int: with min 2 and max 5 this gives 2 to 4, and 5
            // only on an exact hit.
            int numOfFlick = (int)UnityEngine.Random.Range(flickNumMin, flickNumMax);

            Image selectedImage = firstAnim == 0 ? Text1 : Text2;

            Color tmpCol = selectedImage.color;

            for (int i = 0; i < numOfFlick; i++)
            {
                tmpCol.a = 0; selectedImage.color = tmpCol;
                yield return new WaitForSeconds(flickTime);
                tmpCol.a = 255; selectedImage.color = tmpCol;
                yield return new WaitForSeconds(flickTime);
            }

            // Swaps which image flickers next time.
            firstAnim = firstAnim == 0 ? 1 : 0;
            isFlickering = false;
        }
    }

}
