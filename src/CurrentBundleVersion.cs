using UnityEngine;

public static class CurrentBundleVersion
{  
		/// <summary>
		/// Shown on the main screen as "Ver 1.07".
		/// </summary>
		public static readonly string version = "1.07"; //외부에서 Readonly을 붙여 읽을 수만있고 수정은 안되도록 함
}
