/*
 * Helpers for secrets and tokens: salted PBKDF2 hashes stored as "salt:hash" and checked in
 * constant time, random digit strings, and HMAC-SHA256 JWTs holding an Auth's id, username and
 * type. CreateToken and ReadToken must get the same secret, since both derive the key from its
 * UTF-8 bytes.
 */
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Text;
using Microsoft.IdentityModel.Tokens;

namespace ApplicationCore.Common.Utils;

public static class SupportUtils
{
    public static string Base64Decode(string base64) => Encoding.UTF8.GetString(Convert.FromBase64String(base64));

    // Passwords, PINs and OTPs are kept as "salt:hash" (PBKDF2).
    public static string Hash(string secret)
    {
        // A new salt on each call means the same PIN hashes to a different string each time, so
        // only VerifyHash can check it.
        var salt = RandomNumberGenerator.GetBytes(16);
        return Convert.ToBase64String(salt) + ":" + Convert.ToBase64String(Derive(secret, salt));
    }

    public static bool VerifyHash(string secret, string stored)
    {
        var parts = stored?.Split(':');
        // A null secret, or a stored value that is null or lacks exactly one colon, gives false.
        if (secret == null || parts?.Length != 2)
        {
            return false;
        }
        return CryptographicOperations.FixedTimeEquals(Derive(secret, Convert.FromBase64String(parts[0])), Convert.FromBase64String(parts[1]));
    }

    /// <summary>
    /// Changing the rounds, algorithm or key length makes every existing hash fail to verify.
    /// </summary>
    private static byte[] Derive(string secret, byte[] salt) => Rfc2898DeriveBytes.Pbkdf2(secret, salt, 10000, HashAlgorithmName.SHA256, 32);

    public static string RandomDigits(int length) => string.Concat(Enumerable.Range(0, length).Select(_ => RandomNumberGenerator.GetInt32(10)));

    public static string CreateToken(Auth auth, string secret, int minutes = 60)
    {
        var token = new JwtSecurityToken(
            claims: new[] { new Claim("id", auth.id.ToString()), new Claim("username", auth.Username), new Claim("type", auth.type) },
            expires: DateTime.UtcNow.AddMinutes(minutes),
            signingCredentials: new SigningCredentials(Key(secret), SecurityAlgorithms.HmacSha256));
        return new JwtSecurityTokenHandler().WriteToken(token);
    }

    // The caller of a valid token, or null for a missing, broken, forged or expired one.
    public static Auth ReadToken(string token, string secret)
    {
        try
        {
            // With MapInboundClaims off, the claims keep the names CreateToken wrote; zero clock
            // skew rejects a token at its exact expiry.
            var principal = new JwtSecurityTokenHandler { MapInboundClaims = false }.ValidateToken(token, new TokenValidationParameters
            {
                ValidateIssuer = false,
                ValidateAudience = false,
                IssuerSigningKey = Key(secret),
                ClockSkew = TimeSpan.Zero
            }, out _);
            // A missing or non-numeric id claim throws in long.Parse and so also ends in null.
            return new Auth
            {
                id = long.Parse(principal.FindFirstValue("id")),
                Username = principal.FindFirstValue("username"),
                type = principal.FindFirstValue("type")
            };
        }
        catch (Exception)
        {
            return null;
        }
    }

    private static SymmetricSecurityKey Key(string secret) => new SymmetricSecurityKey(Encoding.UTF8.GetBytes(secret));
}
