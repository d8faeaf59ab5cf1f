using System.Collections.Generic;

namespace FIT
{
	/// <summary>
	/// Jedno jídlo z nabídky menzy.
	/// </summary>
	public class Foods
	{
		/// <summary>
		/// Obdrží nebo nastaví název pokrmu
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// Obdrží nebo nastaví cenu pokrmu
		/// </summary>
		public string Price { get; set; }

		/// <summary>
		/// Obdrží nebo nastaví složení pokrmu (null když není známo)
		/// </summary>
		public List<FoodContains> Contains { get; set; }

		/// <summary>
		/// Obdrží nebo nastaví typ pokrmu (Polévka, Hlavní jídlo, Ostatní)
		/// </summary>
		public string Type { get; set; }

		/// <summary>
		/// Obdrží nebo nastaví, zda je složení rozbalené
		/// </summary>
		public bool IsExpanded { get; set; }
	}
}
