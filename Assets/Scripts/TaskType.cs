/*
 * Serializable task type, an ID with its Name, as listed in StaticData.task_types.
 */
using System;

[Serializable]
public class TaskType
{
    public int ID;
    public string Name;
}
