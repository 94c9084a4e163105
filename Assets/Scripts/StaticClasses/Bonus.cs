/*
 * Serializable record pairing a stat_id with a float value.
 */
using System;

namespace StaticClasses
{
    [Serializable]
    public class Bonus
    {
        public int stat_id;
        public float value;
    }
}
