/*
 * Encry and Decode string transforms, exposed to callers as IJaldaTo.EncryDecdoe.
 */
namespace DalneTo.Model.JaldaTo
{
    public interface IEncryDecode
    {
        string Encry(string source);

        string Decode(string source);
    }
}
