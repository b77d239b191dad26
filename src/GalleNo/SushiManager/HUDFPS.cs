using UnityEngine;
using System.Collections;
using System.Diagnostics;
using UnityEngine.UI;
using GalleNo;
using GalleNo.Dispatcher;

namespace GalleNo.SushiManager
{
    [RequireComponent(typeof(UnityEngine.UI.Text))]
    public class HUDFPS : MonoBehaviour
    {
        public static HUDFPS instance;

        private Text text;

        // It calculates frames/second over each updateInterval,
        // so the display does not keep changing wildly.
        //
        // It is also fairly accurate at very low FPS counts (<10).
        // We do this not by simply counting frames per interval, but
        // by accumulating FPS for each frame. This way we end up with
        // correct overall FPS even if the interval renders something like
        // 5.5 frames.


        private float updateInterval = 1f;

        private float accum = 0f; // FPS accumulated over the interval
        private int frames = 0; // Frames drawn over the interval
        private float timeleft; // Left time for current interval

        private int fps = 0;
        private string format; 
        private Process currentProcess;
        private int memory = 0; 
        /// <summary>
        /// Starts high so the first sample becomes the minimum.
        /// </summary>
        private int minFPS = 1000;
        private int sampleCount = 0;
        private int sampleSum = 0;

        void Awake()
        {
            instance = this;
            text = GetComponent<Text>();
        }

        void Start()
        {

            timeleft = updateInterval;
            currentProcess = Process.GetCurrentProcess();
            text.enabled = true;

            StartCoroutine(UpdateTextColor());

        }

        IEnumerator UpdateTextColor()
        {
            while (true)
            {
                yield return new WaitForSeconds(1f);

                if (text)
                {
                    // Above 30 is green, above 10 yellow, otherwise red; refreshed once per
                    // second.
                    text.color = fps > 30 ? Color.green : (fps > 10 ? Color.yellow : Color.red);
                }
            }
        }

        void Update()
        {
            timeleft -= Time.deltaTime;
            // Per-frame FPS scaled by timeScale, so at half speed a 60 FPS frame adds 30.
            accum += Time.timeScale / Time.deltaTime;
            ++frames;
            if (timeleft <= 0f)
            {
                // Mean of per-frame FPS: frames at 50, 60 and 70 give 60.
                fps = (int)(accum / frames);
                sampleCount++;
                sampleSum += fps;
                minFPS = Mathf.Min(minFPS, fps);
                if (text)
                {
                    // Bytes scaled by 1e6 to megabytes, not by 2^20.
                    memory = (int)(currentProcess.WorkingSet64 * 1e-6f);
                    // Placeholders are out of order: {4} is minimum FPS and {3} is process memory.
                    format = string.Format("FPS -\nCurr:{0}\nMin:{4}\nVRAM:{1}\nRAM:{2}\n{3}", fps, SystemInfo.graphicsMemorySize, SystemInfo.systemMemorySize, memory, minFPS);
                    text.text = format;
                }
                timeleft = updateInterval;
                accum = 0f;
                frames = 0;
            }
        }

        public float GetFPS()
        {
            return fps;
        }
    }
}
