namespace DrataVio.Helper
{
    /// <summary>
    /// The member-portal API's services. A member's name is its path under GlobalData.serviceURL.
    /// </summary>
    public enum ServiceTypes
    {
        login,
        register,
        password,
        forgotPassword,
        uplineUserName,
        country,
        getProfile,
        device_token,
        feeds,
        feedsDetails,
        events,
        past,
        eventsByDate,
        getMeetings,
        getAllMeetings,
        meetingsByDate,
        meetingAttendanceStatus,
        saveMeetingAttendee,
        LogSave,
        logs,
        userLogs,
        getUserByUpline,
        leadership,
        tools,
        toolsCategoryList,
        toolsCatSubCatList,
        successStories
    }
}
