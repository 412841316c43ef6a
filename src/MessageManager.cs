/*
 * Runs a single process-wide publish/subscribe hub for view messages: Publish wraps a key, type
 * and tags into a MessageKey and queues it, and a timer dispatches queued messages one per tick to
 * each live subscription of that type through the subscription's synchronizer. Keyed subscriptions
 * are stored under both message type and key, so state changes and buffered redelivery can reach
 * them by key. A keyed subscription in the Buffering state holds messages in a per-key queue until
 * Unregister releases it for retry. A second timer prunes dead subscriptions, and StartTimers
 * resumes both timers.
 */
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Threading;

public sealed class MessageManager {
	private static readonly MessageManager instance = new MessageManager();
	private readonly LogFileNameFormatter logger;
	private long subscriptionCounter;
	/// <summary>
	/// Maps each message type to its subscribers by SubscriptionId, with a UniqueIntKey as an
	/// alternate lookup for keyed subscriptions.
	/// </summary>
	private readonly BidirectionalMap<Views.MessageType, UniqueIntKey, System.Collections.Concurrent.ConcurrentDictionary<SubscriptionId, Subscription>> subscriptions;
	/// <summary>
	/// Messages awaiting dispatch, drained one per distribution tick.
	/// </summary>
	private readonly System.Collections.Concurrent.ConcurrentQueue<MessageKey> pendingMessages;
	/// <summary>
	/// Tracks queued messages marked initialized; an entry is removed when its message is dequeued.
	/// </summary>
	private readonly System.Collections.Concurrent.ConcurrentDictionary<MessageKey, bool> initializedMessages;
	/// <summary>
	/// Per-key queues of messages held back while a subscription is in the Buffering state.
	/// </summary>
	private readonly System.Collections.Concurrent.ConcurrentDictionary<UniqueIntKey, Queue<MessageKey>> bufferedMessages;
	/// <summary>
	/// Buffered queues released by Unregister, retried each tick until every message in them is
	/// delivered.
	/// </summary>
	private readonly System.Collections.Concurrent.ConcurrentQueue<System.Tuple<UniqueIntKey, Queue<MessageKey>>> releasedQueues;
	private readonly TimerScheduler distributionTimer;
	private readonly TimerScheduler cleanupTimer;

	private MessageManager() {
		logger = new LogFileNameFormatter();
		subscriptions = new BidirectionalMap<Views.MessageType, UniqueIntKey, System.Collections.Concurrent.ConcurrentDictionary<SubscriptionId, Subscription>>();
		pendingMessages = new System.Collections.Concurrent.ConcurrentQueue<MessageKey>();
		initializedMessages = new System.Collections.Concurrent.ConcurrentDictionary<MessageKey, bool>();
		bufferedMessages = new System.Collections.Concurrent.ConcurrentDictionary<UniqueIntKey, Queue<MessageKey>>();
		releasedQueues = new System.Collections.Concurrent.ConcurrentQueue<System.Tuple<UniqueIntKey, Queue<MessageKey>>>();
		// Both timers take their intervals from developer settings; StartTimers resumes them and
		// Shutdown pauses them.
		distributionTimer = new TimerScheduler(DistributeMessages, null, AppSettingsStore.Instance.DeveloperMessageManagerSettings.MessageDistributionInterval);
		cleanupTimer = new TimerScheduler(CollectGarbage, null, AppSettingsStore.Instance.DeveloperMessageManagerSettings.MessageSubscriberGarbageCollectionInterval);
	}

	public static MessageManager GetInstance() {
		return instance;
	}

	private long NextSubscriptionId() {
		var temp = this;
		// Interlocked increment keeps ids unique across threads; the first id issued is 1.
		var next = System.Threading.Interlocked.Increment(ref temp.subscriptionCounter);
		return next;
	}

	private void DistributeMessages(object state) {
		// Exceeding the overload count only logs an error; no messages are dropped.
		if (pendingMessages.Count > AppSettingsStore.Instance.DeveloperMessageManagerSettings.MessageOverloadCount) {
			logger.LogError(ResourceStrings.Lookup(-467505360), ResourceStrings.Lookup(-467505928), ResourceStrings.Lookup(-467506088), 66);
		}

		// Released queues are retried before the next pending message is dispatched.
		RetryReleasedQueues();
		DispatchNextMessage();
	}

	private void RetryReleasedQueues() {
		System.Tuple<UniqueIntKey, Queue<MessageKey>> retry = null;
		var failed = new ResultList<System.Tuple<UniqueIntKey, Queue<MessageKey>>>();
		System.Tuple<UniqueIntKey, Queue<MessageKey>> released;
		while (releasedQueues.TryDequeue(out released)) {
			if (!TryDeliverQueue(released.Item1, released.Item2)) {
				failed.Add(released);
			}
		}

		// Failures are re-enqueued only after the drain loop ends; re-enqueueing inside it would
		// let TryDequeue pick the same queue again and spin forever within one tick.
		using (var enumerator = failed.CreateEnumerator()) {
			while (enumerator.MoveNext()) {
				var current = enumerator.Current;
				retry = current;
				releasedQueues.Enqueue(retry);
			}
		}
	}

	private void DispatchNextMessage() {
		MessageKey message;
		// At most one pending message is handled per call.
		if (pendingMessages.TryDequeue(out message)) {
			if (message.IsInitialized()) {
				bool removed;
				// Dequeuing clears the initialized marker so an equal message queued later can be
				// marked initialized again.
				initializedMessages.TryRemove(message, out removed);
			}

			DispatchMessage(message);
		}
	}

	private void BufferMessage(MessageKey message, Subscription subscription) {
		var temp = this;
		var buffers = temp.bufferedMessages;
		var key = subscription.GetKey();
		// GetOrAdd creates the queue for the subscription's key on first use.
		var queue = buffers.GetOrAdd(key, k => new Queue<MessageKey>());
		queue.Enqueue(message);
	}

	private bool TryDeliver(MessageKey message, Subscription subscription) {
		var context = new DeliveryContext();
		context.subscriber = subscription;
		context.message = message;
		context.owner = this;
		// Delivery runs through the subscription's synchronizer, and callers treat a false result
		// as a failed delivery.
		return context.subscriber.GetSynchronizer().TryInvoke(context.DeliverOrQueue);
	}

	private bool IsDeliverable(MessageKey message, Subscription subscription) {
		// Example: a message with identity K reaches an unkeyed subscription or one keyed L, but
		// not one keyed K; a message with no identity skips that check. In every case an
		// uninitialized message is refused by subscriptions that require initialized messages.
		var broadcast = message.HasNoIdentity();
		var foreignSubscriber = !subscription.HasKey() || subscription.GetKey() != message.GetIdentity();

		bool accepts;
		if (message.IsInitialized()) {
			accepts = true;
		} else {
			accepts = !subscription.RequiresInitialized();
		}

		if (broadcast || foreignSubscriber) {
			return accepts;
		}

		return false;
	}

	private void DispatchMessage(MessageKey message) {
		Subscription subscription;
		System.Collections.Concurrent.ConcurrentDictionary<SubscriptionId, Subscription> subscribers;
		if (subscriptions.TryGetByKey(message.MessageType, out subscribers)) {
			foreach (var candidate in subscribers.Values) {
				subscription = candidate;
				// Dead subscriptions are skipped here and removed later by CollectGarbage.
				if (!subscription.IsAlive()) {
					continue;
				}

				// A failed delivery puts the message back on the pending queue for a later tick.
				if (IsDeliverable(message, subscription) && !TryDeliver(message, subscription)) {
					QueueMessage(message);
				}
			}
		}
	}

	private bool TryDeliverQueue(UniqueIntKey key, Queue<MessageKey> queue) {
		Subscription subscription;
		// Each message must be accepted by every subscription under the key before it is dequeued;
		// returning false leaves it at the head so order is kept and the next retry resumes with
		// it. With no subscriptions under the key the queue counts as done.
		if (subscriptions.TryGetByAlternate(key, out var subscribers)) {
			while (queue.Count > 0) {
				var message = queue.Peek();
				foreach (var candidate in subscribers.Values) {
					subscription = candidate;
					if (!TryDeliver(message, subscription)) {
						return false;
					}
				}

				queue.Dequeue();
			}
		}

		return true;
	}

	private void RemoveSubscription(System.Collections.Concurrent.ConcurrentDictionary<SubscriptionId, Subscription> subscribers, SubscriptionId id) {
		// A failed removal is only logged.
		if (!subscribers.TryRemove(id, out var removed)) {
			logger.LogError(ResourceStrings.Lookup(-467506079), ResourceStrings.Lookup(-467505928), ResourceStrings.Lookup(-467506133), 215);
		}
	}

	private void CollectGarbage(object state) {
		var temp = this;
		// Every message type's subscriber map is passed to RemoveDeadSubscriptions.
		temp.subscriptions.ApplyToAll(new BidirectionalMap<Views.MessageType, UniqueIntKey, System.Collections.Concurrent.ConcurrentDictionary<SubscriptionId, Subscription>>.EntryCallback(this.RemoveDeadSubscriptions));
	}

	private void QueueMessage(MessageKey message) {
		var temp = message;
		// The message is marked initialized only if no equal key is already tracked, so a
		// duplicate queued while the first is still pending is marked uninitialized.
		temp.SetInitialized(initializedMessages.TryAdd(message, true));
		pendingMessages.Enqueue(message);
	}

	public void Publish(UniqueIntKey key, Views.MessageType messageType, string[] tags) {
		var message = new MessageKey(key, messageType, tags);
		QueueMessage(message);
	}

	public void Publish(UniqueIntKey key, Views.MessageType messageType) {
		// Overloads without tags pass an empty array, and keyless overloads pass a null key.
		Publish(key, messageType, new string[0]);
	}

	public void Publish(Views.MessageType messageType, string[] tags) {
		Publish(null, messageType, tags);
	}

	public void Publish(Views.MessageType messageType) {
		Publish(null, messageType, new string[0]);
	}

	public void Subscribe(Views.MessageType messageType, System.Windows.IWeakEventListener listener, bool requiresInitialized) {
		// Dispatcher.FromThread returns null when the calling thread has no dispatcher, so the
		// subscription then gets a null dispatcher.
		var dispatcher = Dispatcher.FromThread(Thread.CurrentThread);
		Subscribe(dispatcher, messageType, null, listener, requiresInitialized);
	}

	public void Subscribe(Dispatcher dispatcher, Views.MessageType messageType, System.Windows.IWeakEventListener listener, bool requiresInitialized) {
		Subscribe(dispatcher, messageType, null, listener, requiresInitialized);
	}

	public void Subscribe(Views.MessageType messageType, UniqueIntKey key, System.Windows.IWeakEventListener listener, bool requiresInitialized) {
		var dispatcher = Dispatcher.FromThread(Thread.CurrentThread);
		Subscribe(dispatcher, messageType, key, listener, requiresInitialized);
	}

	public void Subscribe(Dispatcher dispatcher, Views.MessageType messageType, UniqueIntKey key, System.Windows.IWeakEventListener listener, bool requiresInitialized) {
		var subscription = new Subscription(dispatcher, key, listener, requiresInitialized);
		AddSubscription(messageType, subscription);
	}

	private void AddSubscription(Views.MessageType messageType, Subscription subscription) {
		// The builder captures the subscription and a fresh id; createMap seeds a new map with it
		// and addTo inserts it into an existing map.
		var builder = new SubscriberMapBuilder();
		builder.subscriberEntry = subscription;
		builder.key = new SubscriptionId(NextSubscriptionId());
		System.Func<System.Collections.Concurrent.ConcurrentDictionary<SubscriptionId, Subscription>> createMap = builder.CreateSubscriberMap;
		var addTo = new BidirectionalMap<Views.MessageType, UniqueIntKey, System.Collections.Concurrent.ConcurrentDictionary<SubscriptionId, Subscription>>.EntryCallback(builder.AddSubscriberTo);
		// Keyed subscriptions are also registered under their key so ApplyState and
		// TryDeliverQueue can find them.
		if (builder.subscriberEntry.HasKey()) {
			subscriptions.GetOrAddWithAlternate(messageType, builder.subscriberEntry.GetKey(), createMap, addTo);
			return;
		}

		subscriptions.GetOrAdd(messageType, createMap, addTo);
	}

	public void Activate(UniqueIntKey key) {
		// Buffering makes keyed subscriptions hold arriving messages in their per-key queue
		// instead of delivering them.
		ApplyState(key, SubscriptionState.Buffering);
	}

	public void Suspend(UniqueIntKey key) {
		// In the Muted state DeliverOrQueue neither delivers nor buffers, so messages arriving
		// then are dropped for these subscriptions.
		ApplyState(key, SubscriptionState.Muted);
	}

	public void Unregister(UniqueIntKey key) {
		// Switching to Delivering first lets new messages go straight through, while the buffered
		// backlog is handed to RetryReleasedQueues on the next tick.
		ApplyState(key, SubscriptionState.Delivering);
		if (bufferedMessages.TryRemove(key, out var queue)) {
			var released = new System.Tuple<UniqueIntKey, Queue<MessageKey>>(key, queue);
			releasedQueues.Enqueue(released);
		}
	}

	private void ApplyState(UniqueIntKey key, SubscriptionState state) {
		if (subscriptions.TryGetByAlternate(key, out var subscribers)) {
			foreach (var candidate in subscribers.Values) {
				var subscription = candidate;
				// State changes are made under the synchronizer's lock.
				using (subscription.GetSynchronizer().Lock()) {
					subscription.SetState(state);
					subscription.Update();
				}
			}
		}
	}

	public void StartTimers() {
		var temp = this;
		temp.distributionTimer.Resume();
		cleanupTimer.Resume();
	}

	public void Shutdown() {
		// The timers are paused, then one final manual pass delivers what is pending.
		distributionTimer.Pause();
		cleanupTimer.Pause();
		DistributeMessages(null);
		// Each subscription is updated under its lock before the final garbage collection pass.
		foreach (var pair in subscriptions) {
			var entry = pair;
			foreach (var subscription in entry.Value.Values) {
				using (subscription.GetSynchronizer().Lock()) {
					subscription.Update();
				}
			}
		}

		CollectGarbage(null);
	}

	public void ClearSubscriptions() {
		var temp = this;
		temp.subscriptions.Clear();
	}

	private void RemoveDeadSubscriptions(Views.MessageType messageType, System.Collections.Concurrent.ConcurrentDictionary<SubscriptionId, Subscription> subscribers, System.Action<Views.MessageType> removeEntry, System.Action<Views.MessageType, System.Collections.Concurrent.ConcurrentDictionary<SubscriptionId, Subscription>> replaceEntry) {
		foreach (var entry in subscribers) {
			if (entry.Value.IsAlive()) {
				continue;
			}

			// When the dead entry is the map's only subscriber, the whole message type entry is
			// removed instead of leaving an empty map.
			if (subscribers.Count == 1) {
				removeEntry(messageType);
			} else {
				RemoveSubscription(subscribers, entry.Key);
			}
		}
	}


	/// <summary>
	/// Carries the subscription, message and owning manager into the delegate run by the
	/// synchronizer.
	/// </summary>
	private sealed class DeliveryContext {
		public Subscription subscriber;
		public MessageKey message;
		public MessageManager owner;

		internal void DeliverOrQueue() {
			subscriber.BeginDelivery();
			// Delivering hands the message type and tags to the subscriber, Buffering stores the
			// message only for keyed subscriptions, and any other state drops it.
			if (subscriber.GetState() == SubscriptionState.Delivering) {
				subscriber.Deliver(message.MessageType, message.GetTags());
			} else if (subscriber.HasKey() && subscriber.GetState() == SubscriptionState.Buffering) {
				owner.BufferMessage(message, subscriber);
			}
		}
	}

	/// <summary>
	/// Holds the new id and subscription for the callbacks passed to the subscription map.
	/// </summary>
	private sealed class SubscriberMapBuilder {
		public SubscriptionId key;
		public Subscription subscriberEntry;

		internal System.Collections.Concurrent.ConcurrentDictionary<SubscriptionId, Subscription> CreateSubscriberMap() {
			var map = new System.Collections.Concurrent.ConcurrentDictionary<SubscriptionId, Subscription>();
			map.TryAdd(this.key, this.subscriberEntry);
			return map;
		}

		internal void AddSubscriberTo(Views.MessageType messageType, System.Collections.Concurrent.ConcurrentDictionary<SubscriptionId, Subscription> map, System.Action<Views.MessageType> removeEntry, System.Action<Views.MessageType, System.Collections.Concurrent.ConcurrentDictionary<SubscriptionId, Subscription>> replaceEntry) {
			map.TryAdd(this.key, this.subscriberEntry);
		}
	}
}
