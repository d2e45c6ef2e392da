/*
 * Every member has an explicit value, so changing a number changes which member any received or
 * stored integer maps to.
 */
namespace DalneTo.Entity
{
	public enum EnumRespondType
	{
		Success = 100,
		ServiceError = 101,
		UserPasswordNoMatch = 201,
		UserNoExist = 202,
		ForbiddenUser = 203,
		GetUserInfoError = 204,
		NotSetPassword=205,
		NameNotAllow=206,
		NameOccupy=207,
		EmailFormatError=216,
		UploadError=301,
		ForbiddenUpload=302,
		NotJoin=401,
		ForbiddenJoin=402
	}
}
