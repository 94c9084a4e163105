/*
 * Serializable storyline result: name, description, and rewards in gold, gems, experience and
 * magic dust, with is_reward_item kept as an int.
 */
using System;

namespace StaticClasses
{
    [Serializable]
    public class StoryLineResult
    {
        public int id;
        public string name;
        public string description;
        public int reward_gold;
        public int reward_gems;
        public int reward_exp;
        public int is_reward_item;
        public int reward_magic_dust;
    }
}
