using System;

namespace FIT
{
	/// <summary>
	/// Jedna zpráva RSS zdroje.
	/// </summary>
	public class RssFeed
	{
		/// <summary>
		/// Obdrží nebo nastaví titulek zprávy
		/// </summary>
		public string Title { get; set; }

		/// <summary>
		/// Obdrží nebo nastaví datum zprávy
		/// </summary>
		public DateTime FeedDate { get; set; }

		/// <summary>
		/// Obdrží nebo nastaví text zprávy (HTML)
		/// </summary>
		public string Description { get; set; }
	}
}
