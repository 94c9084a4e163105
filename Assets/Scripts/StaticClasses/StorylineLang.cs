using System;
using System.Collections.Generic;

namespace StaticClasses
{
    /// <summary>
    /// One step's texts in one language: the description and each answer with its result.
    /// </summary>
    [Serializable]
    public class StorylineLang
    {
        public string Desc;
        public List<Answer> result = new List<Answer>();

        [Serializable]
        public class Answer
        {
            public string ans;
            public string res;
        }
    }
}
