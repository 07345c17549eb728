namespace MailClient.UI.Folders
{
	/// <summary>The count shown beside a folder: how many of which of its items; None for no count.</summary>
	public readonly struct FolderCount
	{
		private FolderCount(FolderCountKind kind, int value)
		{
			Kind = kind;
			Value = value;
		}

		public static FolderCount None => default;

		public FolderCountKind Kind { get; }

		public int Value { get; }

		public static FolderCount All(int value) => new FolderCount(FolderCountKind.All, value);

		public static FolderCount Recent(int value) => new FolderCount(FolderCountKind.Recent, value);

		public static FolderCount Unread(int value) => new FolderCount(FolderCountKind.Unread, value);

		/// <summary>The number, empty for none (or 0).</summary>
		public override string ToString() => Value > 0 ? Value.ToString() : string.Empty;
	}
}
