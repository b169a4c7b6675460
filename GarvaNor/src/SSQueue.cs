/*
 * A named FIFO of strings guarded by one lock, used as a buffer between a producer thread such as
 * the UDP listener and a consumer that drains it. It counts every message ever enqueued, the
 * largest size reached and how many purges happened. When an enqueue pushes the size past 10000,
 * the whole queue is emptied rather than trimmed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;

namespace GarvaNor
{
  public class SSQueue
  {
    #region Fields ************************************************************
    string _name;
    /// <summary>
    /// High-water mark of the pending count, updated inside the lock.
    /// </summary>
    int _max = 0;
    int _total = 0;
    int _purges = 0;
    object _queueLock = new object();
    Queue<string> _queue = new Queue<string>();

    readonly int _queueMax = 10000;
    #endregion ***** Fields *****
     
    #region Properties ********************************************************
    public int Max { get { return _max; } }
    public int Total { get { return _total; } }
    public int Purges { get { return _purges; } }
    public string Name { get { return _name; } }
    #endregion ***** Properties *****

    #region Constructor Destructor Formalitudes *******************************
    public SSQueue(string AName)
    {
      _name = AName;
    }
    #endregion ***** Constructor Destructor Formalities *****

    #region Methods ***********************************************************
    public void Enqueue(string AMessage)
    {
      _total++;

      lock (_queueLock)
      {
        _queue.Enqueue(AMessage);
        if (_max < _queue.Count) _max = _queue.Count;
      }
      // Example: the 10001st pending message triggers Purge, which drops all 10001 entries, so a
      // slow consumer loses the whole backlog, not just the oldest entries.
      if (_queue.Count > _queueMax)
      {
        Purge();
      }
    }
    /// <summary>
    /// Returns an empty string when the queue is empty, so a caller cannot tell that apart from an
    /// enqueued empty string.
    /// </summary>
    public string Dequeue()
    {
      var Result = "";

      lock (_queueLock)
      {
        try
        {
          if (_queue.Count > 0)
            Result = _queue.Dequeue();
        }
        catch
        {
        }
      }
      return Result;
    }
    public int Count()
    {
      var Result = 0;

      lock (_queueLock)
      {
        Result = _queue.Count;
      }
      return Result;
    }
    /// <summary>
    /// Copies and clears in one locked step, so no enqueue can land between the copy and the clear;
    /// returns an empty array when nothing is pending.
    /// </summary>
    public string[] GetAll()
    {
      var Result = new string[0];
			lock (_queueLock)
			{
				try
				{
					if (_queue.Count > 0)
					{
						Result = _queue.ToArray();
						_queue.Clear();
					}
				}
				catch (Exception E)
				{
					Trace.Write("SSQueue::GetAll [" + _name + "] Exception: ", E.Message);
				}
			}

			return Result;
    }
    /// <summary>
    /// Count is sampled once and items are then removed one lock at a time, so entries added during
    /// the purge may remain.
    /// </summary>
    public void Purge()
    {
      _purges++;
      var Max = Count();
      for (var i = 0; i < Max; i++)
        Dequeue();
    }
    #endregion ***** Methods ******
  }
}
