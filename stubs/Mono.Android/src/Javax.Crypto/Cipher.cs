// Stand-in for Javax.Crypto.Cipher (Mono.Android): named by a "using static" in the app; no member is called.
namespace Javax.Crypto
{
	public class Cipher : Java.Lang.Object { Cipher() { } }
}
