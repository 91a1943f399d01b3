namespace ApplicationCore.Common.Data;

public enum ResponseCode
{
    S_1000,     // success
    E_2001,     // invalid or unacceptable request
    E_2002,     // not signed in or wrong credentials
    E_2003,     // not allowed
    E_2004,     // not found
    E_2005,     // an outside system refused or failed
    E_5000      // unexpected error
}
