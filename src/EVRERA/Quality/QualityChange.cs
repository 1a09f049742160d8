/*
 * Switches the project quality level by name, either at Awake (when ApplyOnAwake is set) or
 * whenever Execute is called. The level that was active before the switch is restored when this
 * component is destroyed. Awake throws if qualityDesired is empty. Setting actived to false turns
 * off both applying and rolling back.
 */
using UnityEngine;
namespace EVRERA.Quality
{
	public class QualityChange : ActionGeneric
	{
		public bool actived = true;
		public bool applyExpensiveChanges;
		public string qualityDesired = string.Empty;
		public bool resetQualityOnDestroy = true;
		public bool ApplyOnAwake = true;

		private bool qualityChanged = false;
		/// <summary>
		/// Read just before each apply, so a second apply overwrites it. Rollback then returns to
		/// the level in effect before the latest call, not the first.
		/// </summary>
		private int previousQualityIndex;

		private void Awake ()
		{
			if (string.IsNullOrEmpty(qualityDesired)){
				throw new UnityException("Em [QualityChange] defina a propriedade [qualityDesired]");
			}
			if (ApplyOnAwake){
				ApplyQualityNow();
			}
		}

		override public void Execute ()
		{
			ApplyQualityNow();
		}

		private void ApplyQualityNow(){
			if (actived) {
				previousQualityIndex = QualitySettings.GetQualityLevel ();
				// Names must match exactly. When nothing matches, neither the level nor
				// qualityChanged is touched.
				for (int i = 0; i < QualitySettings.names.Length; i++) {
					if (qualityDesired == QualitySettings.names [i]) {
						qualityChanged = true;
						GameData.Tracer.Write (string.Format ("Changing [Quality] to [{0}]...", qualityDesired));
						QualitySettings.SetQualityLevel (i, applyExpensiveChanges);
						GameData.Tracer.Write ("[Quality] changed");
					}
				}
			}
		}

		void OnDestroy ()
		{
			// Rolls back only if a matching name was actually applied.
			if (actived && resetQualityOnDestroy && qualityChanged) {
				GameData.Tracer.Write (string.Format ("RollingBack [Quality] to index [{0}]...", previousQualityIndex.ToString ()));
				QualitySettings.SetQualityLevel (previousQualityIndex, applyExpensiveChanges);
			}
		}
	}
}
