/*
 * Coroutine helper that adds frame time to a field and calls the action once the given seconds
 * have passed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Timer
{
    private float timer;

    public IEnumerator SetTimer(float time, System.Action action)
    {
        while (timer < time)
        {
            timer += Time.deltaTime;
            yield return null;
        }

        action();
    }
}
