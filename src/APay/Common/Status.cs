/*
 * Status strings stored on rows. The first three are the maker-checker states that MakerChecker
 * and AuthService test; the rest describe payments.
 */
namespace APay.Common;

public static class Status
{
    public const string PENDING = "PENDING";
    public const string APPROVED = "APPROVED";
    public const string REJECTED = "REJECTED";

    // Payments
    public const string PAID = "PAID";
    public const string COMPLETED = "COMPLETED";
    public const string FAILED = "FAILED";
    public const string ON_HOLD = "ON_HOLD";
    public const string VOIDED = "VOIDED";
    public const string REFUND_REQUESTED = "REFUND_REQUESTED";
    public const string REFUNDED = "REFUNDED";
}
