using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using Assets.Scripts.Business;
using Assets.Scripts.Components.Service.Swagger;
using JsonFx.Json;
using UnityEngine;
using ErrorCode = Assets.Scripts.API.ErrorCode;

namespace Assets.Scripts.Components.Service
{
    /// <summary>
    /// Base of the request API: an HTTP listener that maps each request to an On(XRequest) method.
    /// Coroutines queued by the handlers run on the main thread.
    /// </summary>
    internal abstract class AbstractService : MonoBehaviour
    {
        /// <summary>
        /// Filled from worker threads and drained on the main thread, so every access takes the
        /// lock.
        /// </summary>
        private readonly Queue<IEnumerator> _coroutineQueue = new Queue<IEnumerator>();

        /// <summary>
        /// JsonNode keeps its indent in a static field, so one document is written at a time.
        /// </summary>
        private static readonly object SwaggerLock = new object();

        /// <summary>
        /// Set only once listening has succeeded; while it is null, OnDestroy has nothing to close.
        /// </summary>
        private HttpListener _listener;
        private int _port;

        /// <summary>
        /// Listens on 127.0.0.1 at the configured port; each request is answered on a worker thread.
        /// </summary>
        protected IEnumerator Init()
        {
            _port = ValvatroBusiness.Instance.Configuration.ServicePort;
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + _port + "/");
            try
            {
                listener.Start();
            }
            catch (Exception ex)
            {
                // If the port is taken or not permitted, the error is logged and the service stays
                // off; nothing retries.
                Debug.LogError("The request API cannot listen on port " + _port + ": " + ex.Message);
                yield break;
            }

            _listener = listener;
            var thread = new Thread(() => Listen(listener));
            thread.IsBackground = true;
            thread.Start();
        }

        private void OnDestroy()
        {
            if (_listener != null)
            {
                _listener.Close();
                _listener = null;
            }
        }

        protected void AddCoroutine(IEnumerator coroutine)
        {
            lock (_coroutineQueue)
            {
                _coroutineQueue.Enqueue(coroutine);
            }
        }

        protected void StartCoroutinesInQueue()
        {
            lock (_coroutineQueue)
            {
                // Everything queued so far starts in this call, and each coroutine runs up to its
                // first yield while the lock is held.
                while (_coroutineQueue.Count > 0)
                {
                    StartCoroutine(_coroutineQueue.Dequeue());
                }
            }
        }

        /// <summary>
        /// Called from a request's thread: the coroutine runs on the main thread and this call
        /// returns once it has ended.
        /// </summary>
        protected void StartCoroutineAndWait(IEnumerator coroutine)
        {
            using (var done = new ManualResetEventSlim(false))
            {
                AddCoroutine(RunAndSignal(coroutine, done));
                // Blocks the worker thread until the main thread finishes the coroutine. Called
                // from the main thread, it would never return, because the queue is drained there.
                done.Wait();
            }
        }

        private IEnumerator RunAndSignal(IEnumerator coroutine, ManualResetEventSlim done)
        {
            try
            {
                yield return coroutine;
            }
            finally
            {
                // Set in a finally block so the waiting thread is released once this iterator
                // finishes, whether normally or through an exception.
                done.Set();
            }
        }

        private void Listen(HttpListener listener)
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    // The listener was closed.
                    return;
                }
                // Each request is answered on a pool thread, so a slow handler does not hold up
                // accepting the next one.
                ThreadPool.QueueUserWorkItem(state => Answer(context));
            }
        }

        /// <summary>
        /// POST /Name with a JSON body answers On(NameRequest) as JSON; GET /swagger answers the
        /// description of the On methods.
        /// </summary>
        private void Answer(HttpListenerContext context)
        {
            int statusCode = 200;
            string answer;
            try
            {
                // Slashes at both ends are trimmed, so /IsAlive/ gives IsAlive.
                string name = context.Request.Url.AbsolutePath.Trim('/');
                if (context.Request.HttpMethod == "GET" && name == "swagger")
                {
                    answer = GetSwagger();
                }
                else
                {
                    // Only POST reaches a handler. Any other method, or a name with no On method,
                    // leaves method null and gives a 404. If two On methods map to the same name,
                    // the first one found wins.
                    MethodInfo method = context.Request.HttpMethod == "POST"
                        ? GetOnMethods().FirstOrDefault(k => GetRequestName(k) == name)
                        : null;
                    object request = null;
                    if (method != null)
                    {
                        string body;
                        using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                        {
                            body = reader.ReadToEnd();
                        }
                        // The body is parsed as the On method's single parameter type; a body that
                        // cannot be parsed gives null and a 400.
                        request = Deserialize(body, method.GetParameters()[0].ParameterType);
                    }

                    if (method == null)
                    {
                        statusCode = 404;
                        answer = Error("Unknown request: " + context.Request.HttpMethod + " /" + name);
                    }
                    else if (request == null)
                    {
                        statusCode = 400;
                        answer = Error("The body of " + name + " is not a " + method.GetParameters()[0].ParameterType.Name);
                    }
                    else
                    {
                        answer = JsonWriter.Serialize(method.Invoke(this, new[] { request }));
                    }
                }
            }
            catch (Exception ex)
            {
                // Reflection wraps exceptions thrown by the handler, so the inner exception is
                // logged and returned to keep the handler's own message.
                Exception error = ex is TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex;
                Debug.LogError(error);
                statusCode = 500;
                answer = Error(error.Message);
            }

            try
            {
                // A separate try, so that a failure while writing the reply is only logged.
                byte[] bytes = Encoding.UTF8.GetBytes(answer);
                context.Response.StatusCode = statusCode;
                context.Response.ContentType = "application/json; charset=utf-8";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
            catch (Exception ex)
            {
                Debug.LogError(ex.Message);
            }
        }

        private static object Deserialize(string body, Type requestType)
        {
            try
            {
                // JsonReader.Deserialize<T> is generic, so it is closed over the runtime type
                // through reflection. Any failure there, a parse error included, returns null.
                return typeof(JsonReader).GetMethod("Deserialize").MakeGenericMethod(requestType).Invoke(null, new object[] { body });
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static string Error(string message)
        {
            return JsonWriter.Serialize(new { ErrorCode = ErrorCode.Failed, Message = message });
        }

        private MethodInfo[] GetOnMethods()
        {
            // Counts only public instance methods named On with exactly one parameter, inherited
            // ones included.
            return GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .Where(k => k.Name == "On" && k.GetParameters().Length == 1)
                .ToArray();
        }

        /// <summary>
        /// The request's name is its type's name without "Request": On(IsAliveRequest) answers /IsAlive.
        /// </summary>
        private static string GetRequestName(MethodInfo method)
        {
            string typeName = method.GetParameters()[0].ParameterType.Name;
            // A type named Status, which lacks the suffix, keeps its full name and answers
            // /Status.
            return typeName.EndsWith("Request") ? typeName.Substring(0, typeName.Length - "Request".Length) : typeName;
        }

        private string GetSwagger()
        {
            lock (SwaggerLock)
            {
                var factory = new SwaggerFactory
                {
                    GetRequestName = GetRequestName,
                    InfoTitle = GetType().Name,
                    InfoDescription = "Requests of the player",
                    InfoVersion = Application.version,
                    Host = "127.0.0.1:" + _port,
                    XServerUrl = "http://{ip-address}:" + _port + "/"
                };
                // The document describes the same On methods, under the same names, that Answer
                // routes.
                return factory.ToSwagger(GetOnMethods());
            }
        }
    }
}
