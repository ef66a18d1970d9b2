/*
 * Pools reusable objects in an unordered, thread-safe bag: Get takes any pooled item or makes a
 * new one with the generator, Return puts an item back, and Remove pulls one matching item out.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace IXRIRIA.Service.Core.Pool
{
    public class ObjectPool<T> : IDisposable
    {
        private readonly ConcurrentBag<T> _objects;
        private readonly Func<T> _objectGenerator;

        public int Count
        {
            get { return this._objects.Count; }
        }

        public ConcurrentBag<T>  Items
        {
            get { return this._objects; }
        }

        public ObjectPool(Func<T> objectGenerator)
        {
            this._objectGenerator = objectGenerator;
            this._objects = new ConcurrentBag<T>();
        }

        public void Dispose()
        {
            foreach (var obj in this._objects)
            {
                var disObj = obj as IDisposable;
                disObj.Dispose();
            }
        }

        public T Get()
        {
            // With an empty bag and no generator, the result is default(T), which is null for
            // reference types.
            T item = default(T);

            T result;
            var state = this._objects.TryTake(out result);
            if (state)
                item = result;
            else
            {
                if(_objectGenerator != null)
                    item = this._objectGenerator();
            }
            return item;
        }

        /// <summary>
        /// No duplicate check is made, so returning the same item twice lets two later Get calls
        /// hand it out.
        /// </summary>
        public void Return(T item) => this._objects.Add(item);

        /// <summary>
        /// Takes items until one equals item, then adds the others back, so one occurrence is
        /// removed; while the loop runs, other threads see a smaller pool.
        /// </summary>
        public void Remove(T item)
        {
            if(this._objects.Contains(item))
            {
                var others = new List<T>();
                while(this._objects.Count > 0)
                {
                    T output = default(T);
                    if (!this._objects.TryTake(out output)) break;
                    if (Equals(output, item))
                    {
                        break;
                    }
                    else others.Add(output);
                }
                foreach (var other in others) this._objects.Add(other);
            }
        }
    }
}
