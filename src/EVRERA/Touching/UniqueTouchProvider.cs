using UnityEngine;

namespace EVRERA.Touching {
	
	/// <summary>
	/// Single shared touch source; its touches stay empty for ignoreInitialFrames Update calls
	/// after it starts.
	/// </summary>
	public class UniqueTouchProvider : MonoBehaviour {

		protected interface IUpdateProcess {
			void Execute();
		}
		
		protected class TouchesDiscarder : IUpdateProcess {
			
			private int ignoredCount;
			
			UniqueTouchProvider _context;

			public TouchesDiscarder(UniqueTouchProvider context) {
				_context = context;
				// Clears touches left over from before, so readers see none while frames are
				// discarded.
				currentTouches = emptyTouches;
			}
			
			public void Execute() {
												
				ignoredCount++;
				// With 10, the switch happens on the 10th Update, so touches are first read on the
				// 11th.
				if(ignoredCount >= _context.ignoreInitialFrames) {
					_context.updateProcess = new GetTouchesOnUpdate();
				}
				
			}
			
			
			
		}
		
		protected class GetTouchesOnUpdate : IUpdateProcess{
			public void Execute () {
				currentTouches = Input.touchCount > 0 ? Input.touches :  emptyTouches;
			}
			
		}
		
		
		
		[Tooltip("Por quantos frames os toques devem ser descartados antes de comecar a considerar os toques para a cena carregada?")]
		public int ignoreInitialFrames = 10;
		
		/// <summary>
		/// Static, so every reader sees the array from this component's last Update; readers that
		/// update earlier in a frame get the previous frame's array.
		/// </summary>
		private static Touch[] currentTouches = new Touch[0];
		private static Touch[] emptyTouches = new Touch[0];
		
		protected IUpdateProcess updateProcess;
		
		void Awake () {
			
			ProviderCount.instanceCount++;
			
			// A duplicate removes its whole GameObject, and its OnDestroy brings the count back
			// down.
			if(ProviderCount.instanceCount > 1){
				Destroy(this.gameObject);
				return;
			}
			
			updateProcess = new TouchesDiscarder(this);
			
		}
		
		
		void OnDestroy() {
			ProviderCount.instanceCount--;
		}
		
		void Update() {
			updateProcess.Execute();
		}
		
		public static bool HasInstance {
			get {
				return ProviderCount.instanceCount > 0;
			}
		}
		
		
		
		public static Touch[] touches {
			get { return currentTouches; }
		}
		
	}
	
	
	
	// Fazendo desta forma, eu detecto a quantidade de instancias que eu tenho criadas
	// desta forma...
	// se eu estou recriando um cenario eu nao recrio!!
	//
	// porque apossivel de ter mais de uma instancia de UniqueTouchProvider na cena
	// a restricao da instanceCount impede isso
	public static class ProviderCount {
		public static int instanceCount;
		
		static ProviderCount() {
			instanceCount = 0;
			
		}
	}
	
	
}
