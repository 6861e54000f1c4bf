using Lantaro.MyChild.School;
using PRIBEVAN;
using UnityEngine;

namespace Host
{
	public partial class GameHost
	{
		/// <summary>
		/// The school edition's services, kept across scenes: the school server client (its address
		/// is the SCHOOL_SERVER_URL setting), its error handler and the service they report through,
		/// which the chapter end sends its statistics to; and the modal service the errors show in,
		/// when the boot has none.
		/// </summary>
		public void BuildSchool()
		{
			var root = new GameObject("School");
			root.SetActive(false);
			Object.DontDestroyOnLoad(root);
			if (Object.FindObjectOfType<ModalService>(true) == null)
				root.AddComponent<ModalService>();
			var service = root.AddComponent<SchoolNetworkService>();
			Set(service, "_networkHandler", root.AddComponent<SchoolNetworkHandler>());
			service.errorHandler = root.AddComponent<SchoolErrorHandler>();
			root.SetActive(true);
		}
	}
}
