/*
 * Runs a delegate after a delay by starting a coroutine on the given MonoBehaviour. The coroutine
 * waits delay seconds, then calls task, so it stops if that behaviour is destroyed or its object
 * is deactivated.
 */
using UnityEngine;
using System.Collections;

public class Timer
{
    public delegate void Task();

    public static void Schedule(MonoBehaviour _behaviour, float delay, Task task)
    {
        behaviour = _behaviour;
        behaviour.StartCoroutine(DoTask(task, delay));
    }

    private static MonoBehaviour behaviour;

    private static IEnumerator DoTask(Task task, float delay)
    {
        yield return new WaitForSeconds(delay);

        task();
    }
};
