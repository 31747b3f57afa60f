/*
 * Caches synchronous Resources loads by path and keeps asynchronous requests by path, so IsLoaded
 * can answer for either kind.
 */
using System.Collections.Generic;
using UnityEngine;
using PelbeLor.Library.Unity;

/// <summary>
/// Loads through Resources and keeps what it loaded, by path.
/// </summary>
public class ResourceManager : TMonoSingleton<ResourceManager> {
	Dictionary<string, Object> m_resources;
	Dictionary<string, ResourceRequest> m_requests;

	public override void Initialize() {
		m_resources = new Dictionary<string, Object>();
		m_requests = new Dictionary<string, ResourceRequest>();
	}

	public T Load<T>(string path) where T : Object {
		// A failed load stores null under the path too, so that path is never tried again and
		// later calls keep returning null.
		if (!m_resources.ContainsKey(path)) {
			m_resources[path] = Resources.Load<T>(path);
		}
		// The cache does not record the type, so a path first loaded as another type gives null
		// here.
		return m_resources[path] as T;
	}

	public ResourceRequest LoadAsync(string path) {
		// A second call for the same path starts a new request and replaces the one kept before.
		m_requests[path] = Resources.LoadAsync(path);
		return m_requests[path];
	}

	public bool IsLoaded(string path) {
		// Finished asynchronous results are never moved into m_resources, so Load still does its
		// own synchronous load for such a path.
		return m_resources.ContainsKey(path) || (m_requests.ContainsKey(path) && m_requests[path].isDone);
	}
}
