/*
 * Form bodies for advertisements, news and notifications. Each edit request adds nothing to its
 * save request, so both carry id, and both require title and, for advertisements, an image file.
 */
using System.ComponentModel.DataAnnotations;

namespace APay.Requests.Backend;

// country: a country code; none: all.
public class ContentRequest : BaseRequest
{
    public long id { get; set; }

    [Required]
    public string title { get; set; }
    public string country { get; set; }
    public bool disabled { get; set; }
}

public class AdvertisementSaveRequest : ContentRequest
{
    public string url { get; set; }

    /// <summary>
    /// An IFormFile binds from a multipart form upload.
    /// </summary>
    [Required]
    public IFormFile image { get; set; }
}

public class AdvertisementEditRequest : AdvertisementSaveRequest
{
}

public class NewsSaveRequest : ContentRequest
{
    public string content { get; set; }
}

public class NewsEditRequest : NewsSaveRequest
{
}

public class NotificationSaveRequest : ContentRequest
{
    public string message { get; set; }
}

public class NotificationEditRequest : NotificationSaveRequest
{
}
