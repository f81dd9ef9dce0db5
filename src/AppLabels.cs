/*
 * Serializable shape of the app labels response: a success flag, a message and a list of keyed
 * texts with sizes.
 */
using System;
using System.Collections.Generic;

    [Serializable]
    public class AppLabels
    {
        [Serializable]
        public class Data
        {
            public string key;
            public string text;
            public int size;
        }

        public string message;
        public bool success;
        public List<Data> data;
    }
