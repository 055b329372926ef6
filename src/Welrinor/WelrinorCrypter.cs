// Stand-in for the game's resource crypter: it decodes nothing. Decrypt hands its input back as it
// is; there is no cipher and no key here, and packs made for this build are stored unencrypted.
namespace Welrinor
{
	public static class WelrinorCrypter
	{
		public static byte[] Decrypt(byte[] data)
		{
			return data;
		}

		public static string Decrypt(string data)
		{
			return data;
		}
	}
}
