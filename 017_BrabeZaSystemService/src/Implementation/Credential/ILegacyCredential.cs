namespace BrabeZa.SystemService.Implementation.Credential
{
    public interface ILegacyCredential
    {
        /// <summary>
        /// The machine's data key: a 16-byte key and a 16-byte IV, the same on every call.
        /// </summary>
        (byte[] Key, byte[] Iv) GetKey();
    }
}
