/*
 * Gates controller actions. OnAuthorization compares the Auth stored in HttpContext.Items under
 * AUTH_ITEM with the type the attribute requires. OnActionExecuting, which runs only for admitted
 * calls, copies that Auth into each BaseRequest argument.
 */
using ApplicationCore.Common.Extensions;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;

namespace APay.Annotations;

// Admits a back-office caller and hands its Auth to the action's BaseRequest.
public class AuthorizeAttribute : ActionFilterAttribute, IAuthorizationFilter
{
    private readonly string _type;

    public AuthorizeAttribute() : this(Auth.BACKEND)
    {
    }

    protected AuthorizeAttribute(string type)
    {
        _type = type;
    }

    public void OnAuthorization(AuthorizationFilterContext context)
    {
        // A missing Auth compares as null and is refused too; setting Result keeps the action from
        // running.
        if ((context.HttpContext.Items[AppExtensions.AUTH_ITEM] as Auth)?.type != _type)
        {
            var response = BaseResponse.Error("Unauthorized", ResponseCode.E_2002);
            context.Result = new JsonResult(response) { StatusCode = response.StatusCode };
        }
    }

    public override void OnActionExecuting(ActionExecutingContext context)
    {
        foreach (var request in context.ActionArguments.Values.OfType<BaseRequest>())
        {
            request.Auth = (Auth)context.HttpContext.Items[AppExtensions.AUTH_ITEM];
        }
    }
}

// Admits a signed-in app user.
public class MobileAuthorizeAttribute : AuthorizeAttribute
{
    public MobileAuthorizeAttribute() : base(Auth.MOBILE)
    {
    }
}
