/*
 * Caches one value per key, produced by a creator function. Reads take no lock. Writes build a new
 * dictionary under the lock and swap it in, so a reader never sees a dictionary in the middle of a
 * change.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Newtonsoft.Json.Utilities
{
    internal class ThreadSafeStore<TKey, TValue>
    {
        private readonly object _lock = new object();
        private readonly Func<TKey, TValue> _creator;
        private Dictionary<TKey, TValue> _store;

        public ThreadSafeStore(Func<TKey, TValue> creator)
        {
            if (creator == null)
                throw new ArgumentNullException("creator");
            this._creator = creator;
        }

        public TValue Get(TKey key)
        {
            // A null store means nothing has been cached yet.
            if (this._store == null)
                return this.AddValue(key);
            TValue value;
            if (!this._store.TryGetValue(key, out value))
                return this.AddValue(key);
            return value;
        }

        private TValue AddValue(TKey key)
        {
            // The creator runs outside the lock, so concurrent misses on one key can each call it.
            // The first thread to take the lock stores its value, and the others return that
            // stored value and discard their own.
            TValue value = this._creator(key);
            lock (this._lock)
            {
                if (this._store == null)
                {
                    this._store = new Dictionary<TKey, TValue>();
                    this._store[key] = value;
                }
                else
                {
                    TValue existing;
                    if (this._store.TryGetValue(key, out existing))
                        return existing;
                    // The existing entries are copied into a new dictionary rather than added in
                    // place, because readers may be using the current one without the lock.
                    Dictionary<TKey, TValue> newStore = new Dictionary<TKey, TValue>(this._store);
                    newStore[key] = value;
                    this._store = newStore;
                }
                return value;
            }
        }
    }
}
