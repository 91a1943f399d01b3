/*
 * Signs back-office users in. Authenticate checks the username and password hash, and
 * RefreshJwtToken reloads the user from the caller's Auth id. Both end in Login, which refuses
 * disabled or unapproved users and issues a BACKEND token with the role's permissions.
 */
using APay.DTOs;

namespace APay.Services.Backend;

public interface IAuthService
{
    Task<BaseResponse> Authenticate(AuthenticateRequest request);
    Task<BaseResponse> RefreshJwtToken(BaseRequest request);
}

public class AuthService(APayContext _db, IConfiguration _configuration) : IAuthService
{
    public async Task<BaseResponse> Authenticate(AuthenticateRequest request)
    {
        var user = await _db.BackendUsers.FirstOrDefaultAsync(x => x.username == request.Username);
        if (user == null || !SupportUtils.VerifyHash(request.password, user.password))
        {
            // An unknown user and a wrong password get the same answer.
            return BaseResponse.Error("Invalid username or password", ResponseCode.E_2002);
        }
        return await Login(user);
    }

    public async Task<BaseResponse> RefreshJwtToken(BaseRequest request) => await Login(await _db.BackendUsers.FindAsync(request.Auth.id));

    private async Task<BaseResponse> Login(BackendUser user)
    {
        if (user == null)
        {
            return BaseResponse.Error("Unknown user", ResponseCode.E_2002);
        }
        // A user whose status is PENDING or REJECTED is refused here too.
        if (user.disabled || user.status != Status.APPROVED)
        {
            return BaseResponse.Error("User is disabled or not approved", ResponseCode.E_2003);
        }
        var role = await _db.Roles.FindAsync(user.role_id);
        var auth = new Auth { id = user.id, Username = user.username, type = Auth.BACKEND };
        // Permissions are stored comma-separated, so "a,b" becomes ["a","b"]; a user whose role is
        // missing gets a null role and no permissions.
        return BaseResponse.Success(new LoginDto
        {
            token = SupportUtils.CreateToken(auth, _configuration["SecretKey"]),
            username = user.username,
            name = user.name,
            role = role?.name,
            permissions = role?.permissions.Split(',') ?? Array.Empty<string>()
        });
    }
}
