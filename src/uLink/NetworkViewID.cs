namespace uLink {
	[System.Obsolete("Use int instead;")]
	public sealed class NetworkViewID {
		int value;

		public NetworkViewID(int value) {
			this.value = value;
		}

		/// <summary>
		/// A null NetworkViewID throws NullReferenceException here.
		/// </summary>
		public static implicit operator int(NetworkViewID d) {
			return d.value;
		}

		/// <summary>
		/// Each conversion allocates a new wrapper, so equal ints give distinct references.
		/// </summary>
		public static implicit operator NetworkViewID(int d) {
			return new NetworkViewID(d);
		}

	}

}
