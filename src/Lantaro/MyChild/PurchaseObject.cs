/*
 * Component holding title, description and price text references for one purchasable entry.
 */
using PRIBEVAN;
using UnityEngine;
using UnityEngine.UI;

namespace Lantaro.MyChild
{
	public class PurchaseObject : ManagedBehaviour
	{
		public Text title;
		public Text description;
		public Text price;

		public void GetData() {

		}

		public void PurchaseStuff() {
		}
	}
}
