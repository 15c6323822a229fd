/*
 * Stands in for Unity's WWW (UnityEngine, web request module): only the constructor that the
 * project's one caller, which nothing runs, needs to compile. It sends no request.
 */
using System.Collections.Generic;

namespace UnityEngine
{
    public class WWW
    {
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
        }
    }
}
