/*
 * Holds a list of FactorItem entries and one string, with no behaviour.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Pelbelix.Models
{
	public class PersonalConfig
	{
		public PersonalConfig ()
		{
		}

		public List<FactorItem> personAttr { get; set; }

		public string userAttrs{ get; set; }
	}
}
