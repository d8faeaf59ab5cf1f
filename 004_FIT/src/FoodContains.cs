using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace FIT
{
	/// <summary>
	/// Kontejner pro název pokrmu.
	/// </summary>
	public class FoodContains
	{
		/// <summary>
		/// Obdrží nebo nastaví název pokrmu
		/// </summary>
		public string Name { get; set; }
	}
}
