// Stand-in for the shell's HTTP request description: what a request to the maker's servers carries.
// The device is offline here, so nothing sends one; the hot-fix code builds its URL and body from it.
using System.Collections.Generic;

namespace App.Main
{
    public interface IHttpServerRequest
    {
        int ID { get; }
        /// <summary>True: a GET with the query; else a POST with the body.</summary>
        bool Get { get; }
        string Path { get; }
        /// <summary>Seconds.</summary>
        float Timeout { get; }
        Dictionary<string, string> Query { get; }
        Dictionary<string, object> Body { get; }
    }
}
