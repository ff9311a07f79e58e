/*
 * Runs HTTP requests one at a time from a FIFO queue inside a Unity coroutine started on
 * CUniPlug.Instance. Resume creates the queue and starts the coroutine, enq adds requests, and
 * each result reaches a WebCallback as a success flag plus either the response text or an error
 * message. A request that times out is restarted until its retry count runs out. Both Suspend and
 * a final timeout only clear the run flag, so the coroutine ends after the queue has drained.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UniPlug
{
    public class CWeb
    {
        public delegate void WebCallback(bool success, string text);
        /// <summary>
        /// One queued request. Because retryCount is decremented on each restart, the default of 2
        /// lets a request be sent up to three times, each attempt allowed timeout seconds.
        /// </summary>
        private class WebElement
        {
            public WebElement(string url, WWWForm form, WebCallback callback, int retryCount = 2, int timeout = 10)
            {
                this.url = url;
                this.form = form;
                this.callback = callback;
                this.retryCount = retryCount;
                this.timeout = timeout;
            }

            public string url;
            public WWWForm form;
            public WebCallback callback;
            public int retryCount;
            public int timeout;
        }

        private bool threadWebRun = false;
        /// <summary>
        /// True when the request just handled ran out of retries. It is reset before each new
        /// request, so it only describes the most recent one.
        /// </summary>
        public bool requestTimeOut = false;
        private Queue<WebElement> queue;
        private Coroutine webCoroutine;

        public CWeb()
        {
        }

        /// <summary>
        /// Must run before enq, which drops requests while the queue is null. The queue is kept
        /// across Suspend, so pending items survive.
        /// </summary>
        public void Resume()
        {
            if(threadWebRun == false)
            {
                threadWebRun = true;
                if(queue == null)
                {
                    queue = new Queue<WebElement>();
                }
                // A coroutine still finishing after Suspend goes on; no second one is started.
                if(webCoroutine == null)
                {
                    webCoroutine = CUniPlug.Instance.StartCoroutine(WebThread());
                }
                CUniPlug.DebugLog("Resumed");
            }
        }

        /// <summary>
        /// Only clears the flag. The inner loop never checks it, so everything already queued is
        /// still sent before the coroutine stops.
        /// </summary>
        public void Suspend()
        {
            if(threadWebRun == true)
            {
                threadWebRun = false;
                CUniPlug.DebugLog("Suspended");
            }
        }


        /// <summary>
        /// Checks the queue once per frame and drains it fully before yielding at the outer level.
        /// </summary>
        private IEnumerator WebThread()
        {
            CUniPlug.DebugLog("CWeb::WebThread() Started");
            threadWebRun = true;

            WebElement element = null;

            DateTime requestTime = DateTime.Now;
            requestTimeOut = false;
            while (threadWebRun == true)
            {
                if (queue != null)
                {
                    while (queue.Count > 0)
                    {
                        element = queue.Dequeue();
                        // A null entry stops draining for this frame, and any later entries wait
                        // for the next pass.
                        if(element == null)
                        {
                            break;
                        }

                        requestTimeOut = false;
                        requestTime = DateTime.Now;
                        WWW www = null;
                        if (element.form != null)
                        {
                            www = new WWW(element.url, element.form);
                        }
                        else
                        {
                            www = new WWW(element.url);
                        }
                        // Polls once per frame and measures the timeout by wall clock from
                        // requestTime. The elapsed seconds are truncated, so a timeout of 10 fires
                        // only after 10 full seconds.
                        while (www.isDone == false)
                        {
                            TimeSpan span = DateTime.Now - requestTime;
                            // With retryCount 2 and timeout 10, the request is restarted at about
                            // 10 s and 20 s and given up at about 30 s.
                            if ((int)span.TotalSeconds >= element.timeout)
                            {
                                if(element.retryCount > 0)
                                {
                                    www.Dispose();
                                    www = null;

                                    element.retryCount--;
                                    requestTime = DateTime.Now;
                                    if (element.form != null)
                                    {
                                        www = new WWW(element.url, element.form);
                                    }
                                    else
                                    {
                                        www = new WWW(element.url);
                                    }
                                }
                                else
                                {
                                    CUniPlug.DebugLog("CWeb::WebThread (" + element.retryCount + ") timeout : " + element.url);
                                    requestTimeOut = true;
                                    break;
                                }
                            }
                            yield return null;
                        }

                        if (element.callback != null)
                        {
                            if (requestTimeOut == true)
                            {
                                element.callback(false, "request time out : " + element.url);
                            }
                            else if (string.IsNullOrEmpty(www.error))
                            {
                                element.callback(true, www.text);
                            }
                            else
                            {
                                element.callback(false, www.error);
                            }
                        }
                        else
                        {
                            // Without a callback the result is only logged, and an empty text is
                            // treated as an error.
                            if (string.IsNullOrEmpty(www.text))
                            {
                                CUniPlug.DebugLog("CWeb::WebThread callback is null with error : " + element.url + " " + www.error);
                            }
                            else
                            {
                                CUniPlug.DebugLog("CWeb::WebThread callback is null with success : " + element.url + " " + www.text);
                            }
                        }
                        www.Dispose();
                        www = null;

                        // Drops references so the finished request's form and callback are not
                        // kept alive.
                        element.url = null;
                        element.form = null;
                        element.callback = null;
                        element = null;

                        // Ends the outer loop, but only after the remaining queue has been
                        // processed, because requestTimeOut is reset for the next element.
                        if (requestTimeOut == true)
                        {
                            CUniPlug.DebugLog("requestTimeOut");
                            threadWebRun = false;
                        }
                    }
                }
                yield return null;
            }
            // Cleared so a later Resume can start a fresh coroutine.
            webCoroutine = null;
            CUniPlug.DebugLog("CWeb::WebThread() Finished");
        }


        /// <summary>
        /// Silently ignored if Resume has never been called.
        /// </summary>
        public void enq(string url, WWWForm form, WebCallback callback, int retryCount = 2, int timeout = 10)
        {
            if (queue != null)
            {
                WebElement element = new WebElement(url, form, callback, retryCount, timeout);
                queue.Enqueue(element);
            }
        }

        /// <summary>
        /// Discards pending requests without invoking their callbacks; a request already in flight
        /// is unaffected.
        /// </summary>
        public void ClearQueue()
        {
            if (queue == null)
            {
                return;
            }
            while (queue.Count > 0)
            {
                WebElement element = queue.Dequeue();
                element.url = null;
                element.form = null;
                element.callback = null;
                element = null;
            }
        }
    }
}
