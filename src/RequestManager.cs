/*
 * Throttles callbacks through per-id queues. After Init, requests go only into the current queue,
 * and one coroutine grants them while isExecute is set, at most one per 0.3 s and at most
 * maxRequestCount granted but unfinished; each granted callback must call OnExecutionDone once to
 * free its slot.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RequestManager : MonoBehaviour {

	public static RequestManager Instance;

	int maxRequestCount = 2;
	Dictionary<int, Queue<Request>> queueList;

	int requestCounter;
	int currentQueueId;

	public bool isExecute;

	void Awake() {
		if (Instance == null) {
			Instance = this;
		}
		else {
			// A duplicate removes only this component, not its GameObject, and the first stays
			// Instance.
			DestroyImmediate(this);
		}
	}

	// Use this for initialization
	void Start () {
	}

	public void Init() {
		currentQueueId = -1;
		// The slot count is copied here, so SetMaxRequestCount only applies at the next Init.
		requestCounter = maxRequestCount;
		queueList = new Dictionary <int, Queue <Request>>();
		StartCoroutine(RequestExecutor());
	}
	
	public void AddRequest( System.Action onRequestGranted ) {
		if ( currentQueueId == -1 )
			return;
		if (!queueList.ContainsKey(currentQueueId)) {
			queueList.Add (currentQueueId, new Queue<Request>());
		}

		Request request = new Request(onRequestGranted);		
		queueList[currentQueueId].Enqueue(request);
	}
	
	IEnumerator RequestExecutor() {
		while (true) {
			if( !queueList.ContainsKey( currentQueueId ) || queueList[currentQueueId].Count == 0 || !isExecute ) {
				yield return null;
				continue;
			}
			
			if( requestCounter > 0 ) {
				queueList[currentQueueId].Dequeue().onRequestGranted();
				requestCounter--;
			}
			
			// This wait follows every pass that found work: with 2 slots and 3 queued, the first
			// starts at once, the second 0.3 s later, and the third only after an OnExecutionDone.
			yield return new WaitForSeconds( 0.3f );
		}
	}
	
	public void OnExecutionDone() {
		requestCounter++;
	}
	
	public void SetMaxRequestCount(int count) {
		maxRequestCount = count;
	}
	
	void SetRequestCounter() {
		requestCounter = maxRequestCount;
	}

	public void SetCurrentQueue(int id) {
		currentQueueId =  id;
	}
	
	public void Pause(int queueId) {
		// Pausing only deactivates the queue when it has been created and is the active one; its
		// pending requests stay for Resume.
		if (queueList.ContainsKey(queueId) && currentQueueId == queueId) {
			currentQueueId = -1;
		}
	}
	
	public void Resume(int queueId) {
		if (queueList.ContainsKey(queueId)) {
			currentQueueId =  queueId;
		}
	}
	
	public void Clear(int queueId) {
		if (queueList.ContainsKey(queueId)) {
			queueList[queueId].Clear();
		}
	}
	
	public bool HasRequestPending(int queueId) {
		if (!queueList.ContainsKey(queueId) || queueList[queueId].Count == 0) {
			return false;
		}
		return true;
	}

	public class Request
	{
		public System.Action onRequestGranted;
		
		public Request(System.Action onRequestGranted)
		{
			this.onRequestGranted = onRequestGranted;
		}
	}
}
