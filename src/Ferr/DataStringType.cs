/*
 * Two ways a data string can be laid out: ordered or named.
 */
namespace Ferr {
	
	public enum DataStringType {
		Ordered,
		Named,
	}
	
}
