/*
 * Builds the response envelope: numeric HTTP status, the response code's name and a payload, with
 * error text wrapped under Message. The two-argument Error picks the status from the code; codes
 * with no case of their own, such as E_2001 and E_2005, get 422.
 */
namespace ApplicationCore.Common;

public class BaseResponse
{
    public int StatusCode { get; set; }
    public string Code { get; set; }
    public object Data { get; set; }

    /// <summary>
    /// Code holds the member name, so S_1000 is sent as the string "S_1000".
    /// </summary>
    public static BaseResponse GenerateResponse(object data, ResponseCode code, HttpStatusCode status) => new BaseResponse { StatusCode = (int)status, Code = code.ToString(), Data = data };

    public static BaseResponse Success(object data) => GenerateResponse(data, ResponseCode.S_1000, HttpStatusCode.OK);

    public static BaseResponse Error(string message, ResponseCode code, HttpStatusCode status) => GenerateResponse(new { Message = message }, code, status);

    // An error with the usual status of its code.
    public static BaseResponse Error(string message, ResponseCode code) => Error(message, code, code switch
    {
        ResponseCode.E_2002 => HttpStatusCode.Unauthorized,
        ResponseCode.E_2003 => HttpStatusCode.Forbidden,
        ResponseCode.E_2004 => HttpStatusCode.NotFound,
        ResponseCode.E_5000 => HttpStatusCode.InternalServerError,
        _ => HttpStatusCode.UnprocessableEntity
    });
}
