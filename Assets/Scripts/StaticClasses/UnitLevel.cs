/*
 * Serializable pair of a level and its exp value.
 */
using System;

namespace StaticClasses
{
    [Serializable]
    public class UnitLevel
    {
        public int level;
        public int exp;
    }
}
