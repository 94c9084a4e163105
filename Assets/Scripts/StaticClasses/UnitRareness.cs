/*
 * Serializable pair of an id and its rare_level.
 */
using System;

namespace StaticClasses
{
    [Serializable]
    public class UnitRareness
    {
        public int id;
        public int rare_level;
    }
}
