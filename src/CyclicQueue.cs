using System;
using System.Collections;

/// <summary>
/// It behaves like a Queue, but when the Queue is full, the first item is removed
/// and the new one is added.
/// </summary>

[System.Serializable]
public class CyclicQueue : Queue {
	/// <summary>
	/// Used to control if the enumerator is still valid
	/// </summary>
	private int version;
	/// <summary>
	/// Slot for logical index n is n % buffer.Length. headIndex is the last consumed index and
	/// tailIndex the last written one, so Count = tailIndex - headIndex. Example: capacity 3 after
	/// 5 enqueues gives head 1, tail 4, Count 3, with live items in slots 2, 0, 1.
	/// </summary>
	private object[] buffer;
	/// <summary>
	/// -1 for both means nothing has been written since construction or Clear.
	/// </summary>
	private int tailIndex = -1;
	private int headIndex = -1;
	
	#region Constructors
	
	/// <summary>
	/// Initialize a new instance of the class <see cref="CyclicQueue"/>
	/// </summary>
	/// <param name="bufferSize">
	/// The buffer size of the internal buffer <see cref="System.Int32"/>
	/// </param>
	public CyclicQueue (int bufferSize)
	{
		// Zero is rejected too; every slot lookup takes a modulo by the buffer length.
		if (bufferSize <= 0) {
			throw new ArgumentOutOfRangeException ("bufferSize", bufferSize, "The buffer size must be a positive value.");
		}
		
		this.buffer = new object[bufferSize];
	}
	
	#endregion
	
	/// <summary>
	/// Clears the Queue
	/// </summary>
	public override void Clear ()
	{
		// Bumping version makes any open enumerator throw on its next MoveNext or Current.
		this.version++;
		// A fresh array drops the old references instead of leaving them in unused slots.
		this.buffer = new object[this.buffer.Length];
		this.headIndex = -1;
		this.tailIndex = -1;
	}
	
	/// <summary>
	/// Determine if an object is in the buffer
	/// </summary>
	/// <param name="obj">
	/// The object to search for <see cref="System.Object"/>
	/// </param>
	/// <returns>
	/// <see cref="System.Boolean"/>
	/// </returns>
	public override bool Contains (object obj)
	{	
		for (int j = this.headIndex + 1; j <= this.tailIndex; j++) {
			object current = this.buffer [j % this.buffer.Length];
			if (obj == null) {
				if (current == null) {
					return true;
				}
			} else if (obj.Equals (current)) {
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Dequeue the last object in the buffer.
	/// </summary>
	/// <returns>
	/// The object dequeued <see cref="System.Object"/>
	/// </returns>
	/// <exception cref="InvalidOperationException">
	/// If the Queue is empty
	/// </exception>
	public override object Dequeue ()
	{
		// Returns the oldest item. Its slot is not cleared; the object stays referenced until an
		// Enqueue overwrites it or Clear runs.
		if (this.Count == 0) {
			throw new InvalidOperationException ("Cannot dequeue an empty queue");
		}
		
		this.version++;
		// headIndex points at the last consumed slot, so it is advanced first to reach the oldest
		// live item.
		this.headIndex++;
		return this.buffer [this.headIndex % this.buffer.Length];
	}
	
	/// <summary>
	/// Enqueue an object in the Queue. If the buffer is full, the oldest item will be removed
	/// </summary>
	/// <param name="obj">
	/// The object to enqueue <see cref="System.Object"/>
	/// </param>
	public override void Enqueue (object obj)
	{
		// Full when Count equals capacity; the oldest item is dropped through Dequeue, which also
		// bumps version.
		if ((this.tailIndex - this.headIndex) == buffer.Length) {
			this.Dequeue ();
		}
		this.version++;
		this.tailIndex++;
		this.buffer [this.tailIndex % this.buffer.Length] = obj;
	}
	
	/// <summary>
	/// Peek to the last item without removing it
	/// </summary>
	/// <returns>
	/// The next object <see cref="System.Object"/>
	/// </returns>
	/// <exception cref="InvalidOperationException">
	/// If the buffer is empty
	/// </exception>
	public override object Peek ()
	{
		if (this.Count == 0) {
			throw new InvalidOperationException ("Cannot peek an empty queue");
		}
		
		// The oldest item sits one past headIndex.
		return this.buffer [(this.headIndex + 1) % this.buffer.Length];
	}
	
	/// <summary>
	/// Return the buffer
	/// </summary>
	/// <returns>
	/// The buffer of objects (can be an empty array) <see cref="System.Object[]"/>
	/// </returns>
	public override object[] ToArray ()
	{
		object[] result = new object[this.Count];
		if (this.Count > 0) {
			// Items are copied oldest first.
			this.CopyTo (result, 0);
		}
		
		return result;
	}
	
	/// <summary>
	/// Remove a null items in the buffer
	/// </summary>
	public override void TrimToSize ()
	{
		// Capacity shrinks to the current Count, unless the queue is empty. Example: capacity 10
		// holding 4 items becomes capacity 4, so later Enqueue calls start dropping items after 4.
		if (this.Count == 0) {
			return;
		}
		this.version++;
		object[] values = this.ToArray ();
		this.buffer = values;
		this.headIndex = -1;
		// Indices restart so the oldest item lands at index 0 of the new buffer.
		this.tailIndex = values.Length - 1;
	}
	
	/// <summary>
	/// Gets a value indicating whether asynchronized or not
	/// </summary>
	public override bool IsSynchronized {
		get {
			return false;
		}
	}
	
	/// <summary>
	/// Gets the number of items in the Queue
	/// </summary>
	public override int Count {
		get {
			return this.tailIndex - this.headIndex;
		}
	}
	
	/// <summary>
	/// Copy the internal buffer from a specific index into a target array
	/// </summary>
	/// <param name="array">
	/// The target array <see cref="Array"/>
	/// </param>
	/// <param name="index">
	/// The start index of the internal buffer <see cref="System.Int32"/>
	/// </param>
	public override void CopyTo (Array array, int index)
	{
		if (array == null) {
			throw new ArgumentNullException ("array");
		}
		
		if (array.Rank != 1) {
			throw new ArgumentException ("Array rank must be 1", "array");
		}
		
		if (index < 0) {
			throw new ArgumentOutOfRangeException ("index", "Array index out of range");
		}
		
		// Throws before anything is written, so the target is never partly filled.
		if ((array.Length - index) < this.Count) {
			throw new ArgumentException ("Array is too small", "array");
		}
		
		int counter = index;
		// Walks logical indices from oldest to newest and maps each one to its slot with the
		// modulo.
		for (int j = this.headIndex + 1; j <= this.tailIndex; j++) {
			array.SetValue (this.buffer [j % this.buffer.Length], counter);
			counter++;
		}
	}
	
	/// <summary>
	/// Gets the internal buffer of objects
	/// </summary>
	public override object SyncRoot {
		get {
			return this;
		}
	}
	
	/// <summary>
	/// Get an enumerator for the internal buffer
	/// </summary>
	/// <returns>
	/// The enumerator on internal buffer <see cref="IEnumerator"/>
	/// </returns>
	public override IEnumerator GetEnumerator ()
	{
		// The range is fixed now; any later Enqueue, Dequeue, Clear or TrimToSize makes this
		// enumerator throw.
		return new CyclicQueueEnumerator (this, this.headIndex + 1, this.tailIndex);
	}
	
	/// <summary>
	/// Clone the instance of CyclicQueue
	/// </summary>
	/// <returns>
	/// The clone <see cref="Object"/>
	/// </returns>
	public override object Clone ()
	{
		CyclicQueue clone = new CyclicQueue (this.buffer.Length);
		// Shallow copy: both queues hold the same element references. Buffer, indices and version
		// match, so the clone starts in the same logical state.
		Array.Copy (this.buffer, 0, clone.buffer, 0, this.buffer.Length);
		clone.version = this.version;
		clone.headIndex = this.headIndex;
		clone.tailIndex = this.tailIndex;
		return clone;
	}
	
	/// <summary>
	/// Return a Synchronized version of the class
	/// </summary>
	/// <param name="cyclicQueue">
	/// Instance of the class to create a Syncrhonized instance of CyclicQueue <see cref="CyclicQueue"/>
	/// </param>
	/// <returns>
	/// Synchronized instance of CyclicQeue <see cref="CyclicQueue"/>
	/// </returns>
	public static CyclicQueue Synchronized (CyclicQueue cyclicQueue)
	{
		if (cyclicQueue == null) {
			throw new ArgumentNullException ("cyclicQueue");
		}
		
		// The wrapper shares the given queue rather than copying it; changes through either one
		// show in both.
		return new SynchronizedCyclicQueue (cyclicQueue);
	}
	
	/// <summary>
	/// This class is the enumerator for the CyclicQueue
	/// </summary>
	[Serializable]
	private class CyclicQueueEnumerator : IEnumerator, System.ICloneable {
		/// <summary>
		/// The instance of <see cref="CyclicQueue"/>
		/// </summary>
		private CyclicQueue cyclicQueue;
		/// <summary>
		/// Index of <see cref="CyclicQueue"/> instance
		/// </summary>
		private int index;
		/// <summary>
		/// Version of <see cref="CyclicQueue"/> instance
		/// </summary>
		private readonly int version;

		private readonly int startIndex;
		private readonly int endIndex;
		
		#region Constructors
		
		/// <summary>
		/// Initialize a new instance of the <see cref="CyclicQueueEnumerator"/> class.
		/// </summary>
		/// <param name="cyclicQueue">
		/// CyclicQueue CyclicQueue instance <see cref="CyclicQueue"/>
		/// </param>
		/// <param name="startIndex">
		/// Start index Start index <see cref="System.Int32"/>
		/// </param>
		/// <param name="endIndex">
		/// End index End index <see cref="System.Int32"/>
		/// </param>
		internal CyclicQueueEnumerator (CyclicQueue cyclicQueue, int startIndex, int endIndex)
		{
			this.cyclicQueue = cyclicQueue;
			// Starts one before the first item, so the first MoveNext lands on startIndex.
			this.index = startIndex - 1;
			this.version = cyclicQueue.version;
			this.startIndex = startIndex;
			// Capped at the queue's current tail, so the range never runs past written items.
			this.endIndex = Math.Min (endIndex, cyclicQueue.tailIndex);
		}
		
		#endregion
		
		/// <summary>
		/// Reset the index of the enumerator
		/// </summary>
		public void Reset ()
		{
			this.index = this.startIndex - 1;
		}
		
		/// <summary>
		/// Return the current object
		/// </summary>
		public object Current {
			get {
				if (this.version != this.cyclicQueue.version) {
					throw new InvalidOperationException ("Enumerator was changed!");
				}
				
				// Throws if read before the first MoveNext or after MoveNext has returned false.
				if (this.index < this.startIndex || this.index > this.endIndex) {
					throw new InvalidOperationException ("Enumerator out of bounds");
				}
				
				return this.cyclicQueue.buffer [this.index % this.cyclicQueue.buffer.Length];
			}
		}
		
		/// <summary>
		/// Move to the next object
		/// </summary>
		/// <returns>
		/// True if the end is not reached, False otherwise <see cref="System.Boolean"/>
		/// </returns>
		public bool MoveNext ()
		{
			if (this.version != this.cyclicQueue.version) {
				throw new InvalidOperationException ("Enumerator was changed!");
			}
			
			this.index++;
			return this.index <= this.endIndex;
		}
		
		/// <summary>
		/// Clone the current instance
		/// </summary>
		/// <returns>
		/// The clone <see cref="Object"/>
		/// </returns>
		public object Clone ()
		{
			return this.MemberwiseClone ();
		}
	}
	
	/// <summary>
	/// The synchronized version of the CyclicQueue
	/// </summary>
	[Serializable]
	private class SynchronizedCyclicQueue : CyclicQueue {
		/// <summary>
		/// The instance of <see cref="CyclicQueue"/>
		/// </summary>
		private CyclicQueue cyclicQueue;
		/// <summary>
		/// The internal synchronized buffer
		/// </summary>
		private object syncRoot;
		
		#region Constructors
		
		/// <summary>
		/// Intialize a new instance of the <see cref="SynchronizedCyclicQueue"/> class.
		/// </summary>
		/// <param name="cyclicQueue">
		/// The instance of <see cref="CyclicQueue"/> to use
		/// </param>
		internal SynchronizedCyclicQueue (CyclicQueue cyclicQueue)
			: base (1)
		{
			// base(1) only satisfies the base constructor. Every overridden member forwards to the
			// wrapped queue under syncRoot.
			this.syncRoot = new object ();
			// Calls made directly on the wrapped instance bypass this lock.
			this.cyclicQueue = cyclicQueue;
		}
		
		#endregion
		
		/// <summary>
		/// Gets the SyncRoot object for the synchronized CyclicQueue
		/// </summary>
		public override object SyncRoot {
			get {
				return this.syncRoot;
			}
		}
		
		/// <summary>
		/// Gets the number of objects in the CyclicQueue (synchronized)
		/// </summary>
		public override int Count {
			get {
				lock (this.syncRoot) {
					return this.cyclicQueue.Count;
				}
			}
		}
		
		/// <summary>
		/// Gets wether the CyclicQueue is synchronized (always True)
		/// </summary>
		public override bool IsSynchronized {
			get {
				return true;
			}
		}
		
		/// <summary>
		/// Clone this instance of the CyclicQueue (synchronized)
		/// </summary>
		/// <returns>
		/// The clone of this instance <see cref="Object"/>
		/// </returns>
		public override object Clone ()
		{
			object result = null;
			lock (this.syncRoot) {
				// The clone wraps a shallow clone of the inner queue and gets its own new lock
				// object.
				result = new SynchronizedCyclicQueue ((CyclicQueue)this.cyclicQueue.Clone ());
			}
			return result;
		}
		
		/// <summary>
		/// Clear the CyclicQueue (synchronized)
		/// </summary>
		public override void Clear ()
		{
			lock (this.syncRoot) {
				this.cyclicQueue.Clear ();
			}
		}
		
		/// <summary>
		/// Check if an object is in the CyclicQueue (synchronized)
		/// </summary>
		/// <param name="obj">
		/// The object to search for <see cref="System.Object"/>
		/// </param>
		/// <returns>
		/// True if the object is found, False otherwise <see cref="System.Boolean"/>
		/// </returns>
		public override bool Contains (object obj)
		{
			bool result;
			lock (this.syncRoot) {
				result = this.cyclicQueue.Contains (obj);
			}
			return result;
		}
		
		/// <summary>
		/// Dequeues an object form the CyclicQueue (synchronized)
		/// </summary>
		/// <returns>
		/// The object <see cref="System.Object"/>
		/// </returns>
		public override object Dequeue ()
		{
			object result;
			lock (this.syncRoot) {
				result = this.cyclicQueue.Dequeue ();
			}
			return result;
		}
		
		/// <summary>
		/// Enqueues an object in the CyclicQueue (synchronized
		/// </summary>
		/// <param name="obj">
		/// The object to enqueue <see cref="System.Object"/>
		/// </param>
		public override void Enqueue (object obj)
		{
			lock (this.syncRoot) {
				this.cyclicQueue.Enqueue (obj);
			}
		}
		
		/// <summary>
		/// Peeks to the last object in the CyclicQueue without removing it
		/// </summary>
		/// <returns>
		/// The object in the syncrhonzied index <see cref="System.Object"/>
		/// </returns>
		public override object Peek ()
		{
			object result;
			lock (this.syncRoot) {
				result = this.cyclicQueue.Peek ();
			}
			return result;
		}
		
		/// <summary>
		/// Returns the buffer of objects (synchronized)
		/// </summary>
		/// <returns>
		/// The buffer of objects <see cref="System.Object[]"/>
		/// </returns>
		public override object[] ToArray ()
		{
			object[] result;
			lock (this.syncRoot) {
				result = this.cyclicQueue.ToArray ();
			}
			return result;
		}
		
		/// <summary>
		/// Removes all null object references
		/// </summary>
		public override void TrimToSize ()
		{
			lock (this.syncRoot) {
				this.cyclicQueue.TrimToSize ();
			}
		}
		
		/// <summary>
		/// Copies the buffer of the synchronized CyclicQueue into an internal buffer
		/// </summary>
		/// <param name="array">
		/// The target buffer <see cref="System.Array"/>
		/// </param>
		/// <param name="index">
		/// The start index <see cref="System.Int32"/>
		/// </param>
		public override void CopyTo (Array array, int index)
		{
			lock (this.syncRoot) {
				this.cyclicQueue.CopyTo (array, index);
			}
		}
		
		/// <summary>
		/// Get an enumerator for an external synchronized buffer
		/// </summary>
		/// <returns>
		/// An Enumerator containing the synchronized buffer <see cref="IEnumerator"/>
		/// </returns>
		public override IEnumerator GetEnumerator ()
		{
			IEnumerator result;
			lock (this.syncRoot) {
				// Only creating the enumerator is locked; iterating it runs outside the lock, and
				// it still throws if the queue changes meanwhile.
				result = this.cyclicQueue.GetEnumerator ();
			}
			return result;
		}
	}
}
