using System;

namespace StaticClasses
{
    /// <summary>
    /// A storyline step; description and the results' texts come from the StoryLang asset.
    /// </summary>
    [Serializable]
    public class StoryLine
    {
        public int id;
        public string description;
        public StoryLineResult[] results;
    }
}
