/*
 * Supplies the defaults every request inherits: a non-GET request with no host, path, query or
 * body, a Timeout of 30 and no retries. Subclasses must define only ID.
 */
using System.Collections.Generic;
using App.Main;

namespace Hotfix.ChineseCharacter
{
    public abstract class HttpServerRequestBase : IHttpServerRequest
    {
        public abstract int ID
        {
            get;
        }

        public virtual bool Get => false;

        public virtual string Host => null;

        public virtual string Path => null;

        public virtual float Timeout => 30;

        public virtual int RetryCount => 0;

        public virtual Dictionary<string, string> Query => null;

        public virtual Dictionary<string, object> Body => null;
    }


}
