// Stand-in for the Android host: support-v4 LruCache; entries past the size limit go out least recently used first.
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Android.Support.V4.Util
{
    public class LruCache : Java.Lang.Object
    {
        private readonly LinkedList<KeyValuePair<Java.Lang.Object, Java.Lang.Object>> _entries = new LinkedList<KeyValuePair<Java.Lang.Object, Java.Lang.Object>>();
        private readonly int _maxSize;
        private int _size;

        public LruCache(int maxSize)
        {
            _maxSize = maxSize;
        }

        /// <summary>
        /// Empty body in this stub, so maxSize stays 0 and Put evicts every entry of positive size.
        /// </summary>
        protected LruCache(IntPtr javaReference, JniHandleOwnership transfer)
        {
        }

        protected virtual int SizeOf(Java.Lang.Object key, Java.Lang.Object value)
        {
            return 1;
        }

        public Java.Lang.Object Get(Java.Lang.Object key)
        {
            lock (_entries)
            {
                var node = Find(key);
                if (node == null)
                {
                    return null;
                }
                _entries.Remove(node);
                _entries.AddFirst(node);
                return node.Value.Value;
            }
        }

        /// <summary>
        /// Null keys and values are accepted here; Android's LruCache throws NullPointerException
        /// for them.
        /// </summary>
        public Java.Lang.Object Put(Java.Lang.Object key, Java.Lang.Object value)
        {
            lock (_entries)
            {
                var old = Find(key);
                if (old != null)
                {
                    _entries.Remove(old);
                    _size -= SizeOf(old.Value.Key, old.Value.Value);
                }
                _entries.AddFirst(new KeyValuePair<Java.Lang.Object, Java.Lang.Object>(key, value));
                _size += SizeOf(key, value);
                while (_size > _maxSize && _entries.Count > 0)
                {
                    var last = _entries.Last.Value;
                    _entries.RemoveLast();
                    _size -= SizeOf(last.Key, last.Value);
                }
                return old?.Value.Value;
            }
        }

        private LinkedListNode<KeyValuePair<Java.Lang.Object, Java.Lang.Object>> Find(Java.Lang.Object key)
        {
            for (var node = _entries.First; node != null; node = node.Next)
            {
                if (Equals(node.Value.Key, key))
                {
                    return node;
                }
            }
            return null;
        }
    }
}
