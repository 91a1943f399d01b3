/*
 * Two middleware steps: the first logs any exception thrown by steps registered after it and
 * answers with the E_5000 envelope and its 500 status; the second turns a valid bearer token into
 * an Auth kept in HttpContext.Items under AUTH_ITEM.
 */
using Logger_.NET_;

namespace ApplicationCore.Common.Extensions;

public static class AppExtensions
{
    public const string AUTH_ITEM = "Auth";

    public static IApplicationBuilder UseCustomException(this IApplicationBuilder app)
    {
        return app.Use(async (context, next) =>
        {
            try
            {
                await next();
            }
            catch (Exception ex)
            {
                context.RequestServices.GetRequiredService<Log>().Error(context.Request.Path, ex);
                var response = BaseResponse.Error("Something went wrong", ResponseCode.E_5000);
                // The status is set before writing, as headers go out with the first body bytes.
                context.Response.StatusCode = response.StatusCode;
                await context.Response.WriteAsJsonAsync(response);
            }
        });
    }

    // Puts the caller's Auth into HttpContext.Items when the request carries a valid bearer token.
    public static IApplicationBuilder UseCustomJwt(this IApplicationBuilder app, string secret)
    {
        return app.Use(async (context, next) =>
        {
            var header = context.Request.Headers.Authorization.ToString();
            if (header.StartsWith("Bearer "))
            {
                var auth = SupportUtils.ReadToken(header["Bearer ".Length..].Trim(), secret);
                // A bad or expired token does not stop the request; it simply goes on without an
                // Auth item.
                if (auth != null)
                {
                    context.Items[AUTH_ITEM] = auth;
                }
            }
            await next();
        });
    }
}
