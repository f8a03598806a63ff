/*
 * Defines the five states a task can report, from Init to Error.
 */
using UnityEngine;

namespace CielaSpike
{
    public enum TaskState
    {
        Init, Running, Done, Cancelled, Error
    }
}
