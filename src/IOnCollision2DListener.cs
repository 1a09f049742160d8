/// <summary>
/// Receives 2D collision enter, stay and exit events relayed by a Collision2DNotifier, which is
/// passed along so one listener can tell several sources apart.
/// </summary>
public interface IOnCollision2DListener {
	void OnCollisionEnter2D_forThat(Collision2DNotifier notifier, UnityEngine.Collision2D collision);
	void OnCollisionStay2D_forThat(Collision2DNotifier notifier, UnityEngine.Collision2D collision);
	void OnCollisionExit2D_forThat(Collision2DNotifier notifier, UnityEngine.Collision2D collision);
}
