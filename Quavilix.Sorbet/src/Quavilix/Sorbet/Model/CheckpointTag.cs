using SQLite.Net.Attributes;
using System;

namespace Quavilix.Sorbet.Model
{
	public class CheckpointTag
    {
		public string Code { get; set; }
		public string Text { get; set; }
		public string Uri { get; set; }
		public CheckpointUriType UriType { get; set; }
		public string Recipient { get; set; }
		public string Subject { get; set; }
		public string Body { get;set; }
		public DateTime CreatedDateTime { get; set; }
		public CheckpointTagType CheckpointTagType { get; set; }
		public string Name { get; set; }

		/// <summary>
		/// Equals is overridden without GetHashCode, so equal tags may hash differently and collide
		/// wrongly in dictionaries or sets.
		/// </summary>
		public override bool Equals(object obj)
		{
			var newTag = obj as CheckpointTag;
			if (newTag == null)
				return false;

			// Name and CheckpointTagType take no part in equality.
			if (this.Code != newTag.Code)
				return false;

			if (this.Text != newTag.Text)
				return false;

			if (this.Uri != newTag.Uri)
				return false;

			if (this.UriType != newTag.UriType)
				return false;

			if (this.Recipient != newTag.Recipient)
				return false;

			if (this.Subject != newTag.Subject)
				return false;

			if (this.Body != newTag.Body)
				return false;

			// Symmetric tolerance: the two creation times may differ by at most 10 s, e.g.
			// 12:00:09 vs 12:00:00 is equal, 12:00:11 is not, whichever tag is earlier, so
			// a.Equals(b) equals b.Equals(a).
			if ((this.CreatedDateTime - newTag.CreatedDateTime).Duration() > TimeSpan.FromSeconds(10))
				return false;

			return true;
		}
	}
}
