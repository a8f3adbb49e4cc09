/*
 * Data holders for an announcement response nested four levels deep. The top level holds status
 * and data, and data holds an announcements array. Each announcement has a message_type and an
 * info array, with one language, title and content entry per element.
 */
using UnityEngine;

public class JsonResponse_Announcement {

	public JsonResponse_Announcement(){}
	public string status { get; set; }
	public JsonResponse_AnnouncementData data { get; set; }
}


public class JsonResponse_AnnouncementData{
	public JsonResponse_AnnouncementData(){}
	public JsonResponse_AnnouncementContent[] announcements{ get; set; }

}
public class JsonResponse_AnnouncementContent{
	public JsonResponse_AnnouncementContent(){}
	public string message_type{ get; set; }
	public JsonResponse_AnnouncementInfo[] info{ get; set; }
}
public class JsonResponse_AnnouncementInfo{
	public JsonResponse_AnnouncementInfo(){}
	public string language{ get; set; }
	public string title{ get; set; }
	public string content{ get; set; }
}
