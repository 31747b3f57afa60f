using System;
using System.Collections.Generic;

namespace PelbeLor.Library {
	public interface IObjectPool {
		bool isReusable();
	}

	/// <summary>
	/// Hands out the first reusable object, making a new one when none is, and initializes it.
	/// </summary>
	public class ObjectPool<T> where T : class, IObjectPool {
		List<T> m_objects = new List<T>();
		Func<T> m_create;
		Action<T> m_initialize;

		public ObjectPool(int count, Func<T> create, Action<T> initialize) {
			m_create = create;
			m_initialize = initialize;
			for (int i = 0; i < count; i++) {
				m_objects.Add(create());
			}
		}

		public T PopObject() {
			T pooled = m_objects.Find(candidate => candidate.isReusable());
			if (pooled == null) {
				pooled = m_create();
				m_objects.Add(pooled);
			}
			m_initialize(pooled);
			return pooled;
		}
	}
}
