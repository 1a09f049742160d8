/*
 * Declares a contract for behaviours with a managed awake step, custom property application, and
 * comparing or copying properties against another instance.
 */
namespace EVRERA.Optimizations.GameObjects 
{
	public interface IManagedLoad<TBehaviour> {
		void Awake_Managed();
		void ApplyCustomProperties();
		
		bool IsTheSameType(TBehaviour other);
		bool HasDifferences(TBehaviour other);
		void CopyPropertiesFrom(TBehaviour other);
	}
}
