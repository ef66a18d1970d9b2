/*
 * Keeps a pool of reusable PoolItemBase objects in two collections: a queue of idle items ready to
 * hand out, and AllObjects, which lists every item the pool still tracks, whether idle or handed
 * out. GetObject and GetObjectFromKey take items from the queue, drop any that fail Validate, and
 * call the generator only while the tracked count is below MaxCount. PutObject and PutObjectCookie
 * reset an item and put it back in the queue. AllObjects is also the lock object that guards both
 * collections. After each change the pool raises OnStatusChanged and a PropertyChanged for
 * InfoText, and a PoolReduceHelper is started whenever an item is created and stopped by Clear.
 */
using IXRIRIA.ZENRELIO.Core.Util;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;

namespace IXRIRIA.MATRIX6.Agent.AppPool
{
#pragma warning disable 0067
    [ComVisible(true)]
    public class ObjectPoolBase : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Raised with null event args after every pool operation, including ones that change
        /// nothing.
        /// </summary>
        public event EventHandler<EventArgs> OnStatusChanged;
        /// <summary>
        /// データ通知イベント
        /// </summary>
        public void RaiseOnStatusChanged()
        {
            if (OnStatusChanged != null)
            {
                OnStatusChanged(this, null);
            }
        }

        /// <summary>
        /// Holds only idle items, each of which is also in AllObjects; AvailableCount reads its
        /// size.
        /// </summary>
        private Queue<PoolItemBase> _objects;
        private Func<PoolItemBase> _objectGenerator;
        /// <summary>
        /// Built with this pool, the release interval and MinCount.
        /// </summary>
        private PoolReduceHelper _autoRelease;
 
        /// <summary>
        /// モジュール名
        /// </summary>
        public string ModuleName
        {
            get
            {
                return "i-MATRIX Agent6";
            }
        }

        /// <summary>
        /// 情報テキスト
        /// </summary>
        public string InfoText
        {
            get
            {
                // For example, 5 tracked items with 2 idle give "PoolCount : 5 Available :2"
                // followed by the helper's own text.
                return string.Format("PoolCount : {0} Available :{1}   {2}", Count, AvailableCount, _autoRelease.InfoText);
            }
        }
        /// <summary>
        /// プールカウント取得
        /// </summary>
        public int MaxCount
        {
            get;
            set;
        }
        public int MinCount { get; set; }

        public int AvailableCount
        {
            get
            {
                return _objects.Count;
            }
        }
        /// <summary>
        /// Counts handed-out items as well as idle ones, so Count minus AvailableCount is the
        /// number in use.
        /// </summary>
        public int Count
        {
            get
            {
                return AllObjects.Count;
            }
        }

        public List<PoolItemBase> AllObjects { get; set; }


        public void RaisePropertyChanged(string propertyName)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Exceptions thrown by handlers are swallowed, so a notification never fails the pool
        /// operation that raised it.
        /// </summary>
        protected void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            try
            {

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, e);
                }
            }
            catch
            {
            }

        }
        public ObjectPoolBase(Func<PoolItemBase> objectGenerator, int min , int max , int autoReleaseSec)
        {
            try
            {
                MinCount = min;
                MaxCount = max;
                // The check sits inside the try, so a null generator ends the constructor through
                // the log call and no exception reaches the caller.
                if (objectGenerator == null) throw new ArgumentNullException("objectGenerator");
                _objects = new Queue<PoolItemBase>();
                AllObjects = new List<PoolItemBase>();
                _objectGenerator = objectGenerator;
                _autoRelease = new PoolReduceHelper(this, autoReleaseSec,MinCount);
         
            }
            catch (Exception ex)
            {
                MTXLoger.LogWrite(MTXLoger.enLogType.Error, ex.ToString());
            }
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// 初期化処理
        /// </summary>
        public void Initialize()
        {
            // Disposes every tracked item and stops the helper before the pool is refilled.
            Clear();

            List<PoolItemBase> temp = new List<PoolItemBase>();
            // Every item is taken before any is returned, so while MaxCount allows, each call
            // finds the queue empty and creates a new item. For example, MinCount 3 creates three
            // distinct items and leaves all three idle.
            for (int i = 0; i < MinCount; i++)
            {
                temp.Add(GetObject());
            }

            foreach (var item in temp) PutObject(item);
            temp.Clear();
        }

        /// <summary>
        /// 待機中のオブジェクトを1つ解放する
        /// </summary>
        public void ReducePool()
        {
            try
            {
                lock (AllObjects)
                {

                    // Only idle items are released, and at most one per call; on an empty queue
                    // the events are still raised.
                    if (0 < _objects.Count)
                    {
                        var obj = _objects.Dequeue();
                        // Removing the item from tracking lowers Count, which leaves room for a
                        // later Get call to create a replacement.
                        if (AllObjects.Contains(obj)) AllObjects.Remove(obj);
                        obj.Dispose();
                    }
                }

                RaiseOnStatusChanged();
                RaisePropertyChanged("InfoText");
            }
            catch (Exception ex)
            {
                MTXLoger.LogWrite(MTXLoger.enLogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// オブジェクトを取得します。
        /// </summary>
        /// <returns></returns>
        public PoolItemBase GetObject()
        {
            PoolItemBase result = null;
            try
            {
                // The queue is walked under the lock that ReducePool takes on the timer's thread.
                lock (AllObjects)
                {
                    // The first valid item wins. For a queue [A invalid, B valid, C], A is removed
                    // from AllObjects, B is returned and C stays queued.
                    while (0 < _objects.Count)
                    {
                        result = _objects.Dequeue();
                        if (result.Validate()) break;
                        else
                        {
                            AllObjects.Remove(result);
                            result = null;
                        }
                    }
                }
                lock (AllObjects)
                {
                    // An item is created only when no valid idle item was found and Count is below
                    // MaxCount. With MaxCount 4, Count 4 and an empty queue, the method returns
                    // null.
                    if (result == null && Count < MaxCount)
                    {
                        result = _objectGenerator();
                        result.Status = Common.enAgentStatus.Running;
                        AllObjects.Add(result);
                        // Called on every creation, so a helper stopped by Clear runs again once
                        // the pool grows.
                        _autoRelease.Start();
                    }
                }
                // Reused items are marked Running here as well, not only new ones.
                if (result != null) result.Status = Common.enAgentStatus.Running;
                RaiseOnStatusChanged();
                RaisePropertyChanged("InfoText");
            }
            catch (Exception ex)
            {
                MTXLoger.LogWrite(MTXLoger.enLogType.Error, ex.ToString());
            }
            // Null means the pool was at MaxCount with nothing reusable, or an exception was
            // logged.
            return result;
        }
        /// <summary>
        /// 指定したKeyの値の再利用可能なオブジェクトを取得する
        /// オブジェクトがない場合は作成する
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public PoolItemBase GetObjectFromKey(string key)
        {
            PoolItemBase result = null;
            try
            {
                // Holds valid items whose key differs, so they can be put back after the scan.
                List<PoolItemBase> svTmpObjs = new List<PoolItemBase>();
                lock (AllObjects)
                {
                    while (0 < _objects.Count)
                    {
                        result = _objects.Dequeue();
                        if (result.Validate()) 
                        {
                            // Takes the first item whose key matches or that has no key. For key
                            // "x" and a queue [Key "y", Key ""], the "y" item is set aside and the
                            // unkeyed item is returned.
                            if (result.Key == key || string.IsNullOrEmpty(result.Key))
                            {
                                break;
                            }
                            else
                            {
                                svTmpObjs.Add(result);
                                result = null;
                            }
                        }
                        else
                        {
                            AllObjects.Remove(result);
                            result = null;
                        }
                    }
                    // Set-aside items go to the back of the queue, behind any items left
                    // unscanned, so the queue order changes.
                    foreach (var tmpObj in svTmpObjs)
                    { 
                        _objects.Enqueue(tmpObj);
                    }
                }
                lock (AllObjects)
                {
                    if (result == null && Count < MaxCount)
                    {
                        result = _objectGenerator();
                        result.Status = Common.enAgentStatus.Running;
                        AllObjects.Add(result);
                        _autoRelease.Start();
                    }
                }
                if (result != null) result.Status = Common.enAgentStatus.Running;
                RaiseOnStatusChanged();
                RaisePropertyChanged("InfoText");
            }
            catch (Exception ex)
            {
                MTXLoger.LogWrite(MTXLoger.enLogType.Error, ex.ToString());
            }
            return result;
        }
        public void PutObject(PoolItemBase item)
        {
            try
            {
                // Clear runs before Validate, so validation sees the item in its reset state.
                item.Clear();
                lock (AllObjects)
                {
                    if (item.Validate()) _objects.Enqueue(item);
                    else
                    {
                        // An invalid item leaves tracking rather than the queue, which frees
                        // capacity for a new item.
                        AllObjects.Remove(item);
                    }
                }
                RaiseOnStatusChanged();
                RaisePropertyChanged("InfoText");
            }
            catch (Exception ex)
            {
                MTXLoger.LogWrite(MTXLoger.enLogType.Error, ex.ToString());
            }
        }
        /// <summary>
        /// Finds the first tracked item whose Cookie matches; when none matches, nothing is
        /// returned to the pool.
        /// </summary>
        public void PutObjectCookie(int cookie)
        {

            PoolItemBase obj = null;
            lock (AllObjects)
            {
                foreach (var item in AllObjects)
                {
                    if (item.Cookie == cookie)
                    {
                        obj = item;
                        break;
                    }
                }
            }
            // Called outside the lock because PutObject takes the lock itself.
            if (obj != null) PutObject(obj);
        }

        public void Clear()
        {
            try
            {
                lock (AllObjects)
                {
                    // Handed-out items are disposed too, because every tracked item is included,
                    // not just idle ones.
                    foreach (var item in AllObjects) item.Dispose();
                    _objects.Clear();
                    AllObjects.Clear();
                }
                _autoRelease.Stop();
                RaiseOnStatusChanged();
                RaisePropertyChanged("InfoText");
            }
            catch (Exception ex)
            {
                MTXLoger.LogWrite(MTXLoger.enLogType.Error, ex.ToString());
            }
        }
    }
}
