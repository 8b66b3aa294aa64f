/*
 * Schedules local notifications when the app goes to the background or quits, and cancels them
 * when it starts or comes back. Each entry in Hours is added to the delays before it, so the
 * notifications arrive one after another. Each notification gets a randomly picked title and
 * message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public class PushManager : MonoBehaviour
    {
        [Tooltip("몇시간뒤 Push 할건지에 대한 목록들")]
        public List<int> Hours;
        public List<string> Titles; //push될 타이틀
        public List<string> Messages;//push될 Content
        [Tooltip("Only Working on ANDROID")]
        public Color IconColor = new Color(0, 0.6f, 1);

        // Use this for initialization
        void Start()
        {
            CancelAll();
            Init();
        }

        void OnApplicationQuit()
        {
            CancelAll();
            MakeSchedule();
        }
        /// <summary>
        /// Pausing schedules the notifications and resuming cancels them, so they stay pending only
        /// while the app is in the background.
        /// </summary>
        void OnApplicationPause(bool pause)
        {
            if (pause)
            {
                MakeSchedule();
            }
            else
            {
                CancelAll();
            }
        }

        private void Init()
        {
        }

        private void MakeSchedule()
        {
            DateTime StartSchedule = DateTime.Now;
            int sumHours = 0; //이전에 클래스에서 푸쉬된 시간은 더해줌
            // Delays add up: with Hours {2, 3}, the first notification fires after 2 hours and the
            // second after 2 + 3 = 5 hours.
            for (int i = 0; i < Hours.Count; i++)
            {
                // Title and message indices are drawn separately, so any title can pair with any
                // message. The integer Range excludes its upper bound, so the index stays within
                // the list.
                int t = UnityEngine.Random.Range(0, Titles.Count);
                int m = UnityEngine.Random.Range(0, Messages.Count);
                DateTime nextTime = StartSchedule.AddHours(Hours[i] + sumHours);
               
                var span = nextTime - StartSchedule;
                NotificationManager.SendWithAppIcon(span, Titles[t], Messages[m], IconColor, NotificationIcon.Bell);
                sumHours += Hours[i];
            }
        }

        private void CancelAll()
        {
            NotificationManager.CancelAll();

        }
    }
}
