/*
 * Sets localization and object-mapping context for the schedule application services, and gives
 * them a device header reader and an access check that accepts either a listed logged-in user or
 * an anonymous caller whose device header matches.
 */
using System;
using System.Collections.Generic;
using Jalrinix.Schedule.Localization;
using Microsoft.AspNetCore.Http;
using Volo.Abp.Application.Services;
using Volo.Abp.Users;

namespace Jalrinix.Schedule;

public abstract class ScheduleAppBaseService:ApplicationService
{
    protected IHttpContextAccessor httpContextAccessor =>
            LazyServiceProvider.LazyGetRequiredService<IHttpContextAccessor>();
    
    protected ScheduleAppBaseService()
    {
        LocalizationResource = typeof(ScheduleResource);
        ObjectMapperContext = typeof(ScheduleApplicationModule);
    }

    /// <summary>
    /// Takes the "Imei" header from the current HTTP request; when the header is absent, the
    /// conversion to string yields null.
    /// </summary>
    public string GetImei()
    {
        return httpContextAccessor.HttpContext.Request.Headers["Imei"];
    }

    /// <summary>
    /// An anonymous caller passes only when imei is non-empty and equals the request header. A
    /// logged-in caller passes only when its id is in userIds, so an empty list rejects every
    /// logged-in caller.
    /// </summary>
    public bool CheckUser(List<Guid> userIds, string imei)
    {
        
        //如果登录用户id为空，则需要先进行各种校验。
        if(CurrentUser.Id != null)
        {
            if (!userIds.Contains(CurrentUser.Id.Value))
            {
                return false;
            }
        }
        else if (imei.IsNullOrEmpty() || imei!=GetImei())
        {
            return false;
        }

        return true;
    }
}
