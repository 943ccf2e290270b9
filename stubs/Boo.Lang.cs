// Stand-in for Boo.Lang.Hash, the Boo runtime's hash table that Unity shipped; no registry serves it.
// It hands on to System.Collections.Hashtable.
namespace Boo.Lang {
	public class Hash : System.Collections.Hashtable {}
}
