/*
 * Listens for PrivacyPolicy.onClosed and keeps its Start coroutine waiting until that event
 * arrives. The handler unsubscribes itself and sets the closed flag.
 */
using System.Collections;
using UnityEngine;
using MIVEFEN.Other.Info;

public class PrivacyPolicyExample : MonoBehaviour
{
    private bool closed;

    private void Awake()
    {
        // Removing before adding means this instance is never subscribed twice to the static
        // event.
        PrivacyPolicy.onClosed -= OnClose;
        PrivacyPolicy.onClosed += OnClose;
    }

    private IEnumerator Start()
    {
        while (closed == false)
            yield return null;
    }


    private void OnDestroy()
    {
        PrivacyPolicy.onClosed -= OnClose;
    }


    private void OnClose(bool b)
    {
        PrivacyPolicy.onClosed -= OnClose;
        closed = true;
    }
}
