/*
 * Holds items in FIFO buckets grouped by path string. The bucket for a newly seen path is placed
 * at the front, so it is served before the buckets of older paths.
 */
using System.Collections.Generic;
using System.Linq;

namespace WelraVik.application.FolderPicker.Services
{
	public class CustomSortingQueue<T>
	{
		private readonly List<(string, Queue<T>)> _mBuckets = new();
		private int _mCount;

		public void Enqueue(T work, string fullPath)
		{
			var bucket = _mBuckets.FirstOrDefault(o => o.Item1 == fullPath);
			if (bucket.Equals(default((string, Queue<T>))))
			{
				_mBuckets.Insert(0, (fullPath, new Queue<T>(new[] { work })));
			}
			else
			{
				bucket.Item2.Enqueue(work);
			}

			_mCount++;
		}

		public T Dequeue()
		{
			// Callers must check IsEmpty first, because First throws on an empty list. For
			// example, enqueuing a@X, b@Y and c@X dequeues b, then a, then c.
			var work = _mBuckets.First().Item2.Dequeue();
			if (_mBuckets.First().Item2.Count == 0) _mBuckets.RemoveAt(0);
			_mCount--;
			return work;
		}

		public bool IsEmpty => _mCount == 0;
		public int Count => _mCount;

		internal int InternalCount => _mBuckets.Select(o => o.Item2.Count).Sum();

		public void Clear()
		{
			_mCount = 0;
			_mBuckets.Clear();
		}
	}
}
