/*
 * Hands out cancellation tokens per key, each from a source linked to one master source, so a key
 * can be cancelled alone or all tokens at once. GetToken creates sources lazily and keeps them in
 * a dictionary until Cancel or CancelAll. After Dispose every method does nothing, and GetToken
 * returns the default token.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Babybus.Uno;

namespace Hotfix.ChineseCharacter.UnitTesting {
    public class TokenRing : IDisposable {
        private CancellationToken _masterToken;
        private CancellationTokenSource _masterTokenSrc;
        private readonly Dictionary<object, object> _dict = new Dictionary<object, object>();

        public TokenRing() {
            _masterTokenSrc = new CancellationTokenSource();
            _masterToken = _masterTokenSrc.Token;
        }

        public bool Disposed { get; private set;}
        public CancellationToken Token => _masterToken;

        public static TokenRing Create() {
            return new TokenRing();
        }

        public CancellationToken GetToken(object key, bool createIfNotExists = true) {
            // A default token can never be cancelled, so work given it after Dispose cannot be
            // stopped through this ring.
            if (Disposed) return default(CancellationToken);
            if (_dict.ContainsKey(key)) {
                return ((CancellationTokenSource)_dict[key]).Token;
            }

            if (createIfNotExists) {
                CancellationTokenSource cts = CancellationTokenSource.CreateLinkedTokenSource(_masterToken);
                CancellationToken token = cts.Token;
                // The callback gets the linked source as its state and runs when that token is
                // cancelled, including through the master.
                token.Register(OnTokenCancelled, cts, true);
                _dict.Add(key, cts);
                return cts.Token;
            }
            return default(CancellationToken);
        }

        public void Cancel(object key) {
            if (Disposed) return;
            if (_dict.ContainsKey(key)) {
                ((CancellationTokenSource)_dict[key]).Terminate();
                _dict.Remove(key);
            }
        }

        public void CancelAll() {
            if (Disposed) return;
            // The current master is terminated and replaced by a fresh one, and the dictionary is
            // cleared. Later GetToken calls for any key then link new sources to the new master.
            CancellationTokenSource termExempt = _masterTokenSrc;
            if (termExempt != null) {
                termExempt.Terminate();
                _masterTokenSrc = new CancellationTokenSource();
                _masterToken = _masterTokenSrc.Token;
                _dict.Clear();
                return;
            }

            List<CancellationTokenSource> others = new List<CancellationTokenSource>();
            foreach (object var in _dict.Values) {
                others.Add((CancellationTokenSource)var);
            }
            _dict.Clear();
            int length = others.Count;
            for (int i = 0; i < length; i++) {
                others[i].Terminate();
            }
        }

        private void OnTokenCancelled(object state) {
            var cts = state as CancellationTokenSource;
            _dict.Remove(cts);
        }

        #region Dispose

        /// <summary>
        /// Cancels first, then sets Disposed, because CancelAll does nothing once Disposed is true.
        /// </summary>
        public void Dispose() {
            CancelAll();
            Disposed = true;
        }

        #endregion
    }
}
