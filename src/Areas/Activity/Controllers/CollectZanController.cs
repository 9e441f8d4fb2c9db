/*
 * Runs a WeChat comment-and-like campaign for one activity inside a fixed time window. Index
 * renders the activity's comments for the caller's OpenId along with a status flag. Zan and
 * Comment are POST endpoints that answer in JSON, with error -2 when no OpenId is present, -1
 * outside the window and 0 otherwise. All three read OpenId from the base controller and compare
 * DateTime.Now with the begin and end fields, so the window follows the server's local time.
 */
using System;
using System.IO;
using System.Web;
using System.Web.Mvc;
using Com.ZenmeTro.M.WebStore.App_Helper;
using Com.ZenmeTro.M.WebStore.App_Start;
using Com.ZenmeTro.M.WebStore.App_Start.WeiXinApi;
using Com.ZenmeTro.M.WebStore.WebBase;
using Com.ZenmeTro.Service.Entities;
using Com.ZenmeTro.Service.Interfaces;
using Com.ZenmeTro.Service.ViewModels;
using Com.ZenmeTro.Utils;
using Newtonsoft.Json;

namespace Com.ZenmeTro.M.WebStore.Areas.Activity.Controllers
{
	/// <summary>
	/// 集卡赞
	/// </summary>
	public class CollectZanController : ActivityBaseController
	{
		private readonly IActivityService _activityService;
		/// <summary>
		/// These are the window bounds; the checks use strict less-than and greater-than, so the
		/// exact begin and end instants still count as open.
		/// </summary>
		private readonly DateTime begin = new DateTime(2020, 3, 6, 0, 0, 0);
		private readonly DateTime end = new DateTime(2020, 3, 13, 0, 0, 0);
		/// <summary>
		/// This id is used for listing and adding comments, while Zan works from the comment id
		/// alone.
		/// </summary>
		private readonly int activityId = 4;
		public CollectZanController(IActivityService activityService)
		{
			_activityService = activityService;
		}
		public ActionResult Index()
		{
			var openId = OpenId;
			if (string.IsNullOrEmpty(openId))
			{
				// Serves the error page template with its $Html$ placeholder replaced, as an
				// ordinary content response rather than an error status.
				return Content(System.IO.File.ReadAllText(Server.MapPath("~/Error500.html")).Replace("$Html$", "请在微信中打开"));
			}
			var now = DateTime.Now;
			// Status is 0 when open, 1 when not started and 2 when ended; the comment list is
			// loaded and rendered in all three cases.
			int status = 0;
			if (now < begin)
			{
				status = 1;
			}
			else if (now > end)
			{
				status = 2;
			}
			var comments = _activityService.GetWeiXinActivityCollectZanComments(activityId, openId);
			ViewBag.Status = status;
			return View(comments);
		}

		[HttpPost]
		public ActionResult Zan(long commentid)
		{
			var openId = OpenId;
			if (string.IsNullOrEmpty(openId))
			{
				return Content(JsonConvert.SerializeObject(new { error = -2,msg = "请在微信中打开" }));
			}
			var now = DateTime.Now;
			if (now < begin)
			{
				return Content(JsonConvert.SerializeObject(new { error = -1, msg = "活动未开始" }));
			}
			else if (now > end)
			{
				return Content(JsonConvert.SerializeObject(new { error = -1, msg = "活动已结束" }));
			}
			else
			{
				int status = 0;
				// The service fills status through ref, and the controller returns it next to the
				// like count without interpreting it.
				var zanNumber = _activityService.ZanWeiXinActivityCollectZanComments(commentid, openId, ref status);
				return Content(JsonConvert.SerializeObject(new { error = 0, msg = "", data = new { zan = zanNumber,status = status } }));
			}

		}

		[HttpPost]
		public ActionResult Comment(string content, string img)
		{
			if (string.IsNullOrWhiteSpace(content))
			{
				return Content(JsonConvert.SerializeObject(new { error = 0, msg = "请填写评论" }));
			}
			var openId = OpenId;
			if (string.IsNullOrEmpty(openId))
			{
				return Content(JsonConvert.SerializeObject(new { error = -2, msg = "请在微信中打开" }));
			}
			var now = DateTime.Now;
			if (now < begin)
			{
				return Content(JsonConvert.SerializeObject(new { error = -1, msg = "活动未开始" }));
			}
			else if (now > end)
			{
				return Content(JsonConvert.SerializeObject(new { error = -1, msg = "活动已结束" }));
			}
			else
			{
				var imgUrl = "";
				if (!string.IsNullOrEmpty(img))
				{
					var rootPath = "https://img.zenmetro.com";
					var fileRootPath = Server.MapPath(System.Configuration.ConfigurationManager.AppSettings["MemberResourcePath"]);
					var relativePath = @"WeiXin\Activity\CollectZan";
					// Each upload gets a fresh GUID name, always with a .jpg extension, so files
					// from separate uploads do not overwrite each other.
					var fileName = Guid.NewGuid().ToString() + ".jpg";

					if (!Directory.Exists(Path.Combine(fileRootPath, relativePath)))
					{
						Directory.CreateDirectory(Path.Combine(fileRootPath, relativePath));
					}

					// Saves the image referenced by img to the local folder, and imgUrl is set
					// only when this returns true.
					bool flag = WxMpHandler.GetTemporaryMaterialImgToLocal(img, Path.Combine(fileRootPath, relativePath, fileName));
					if (flag)
					{
						imgUrl = Path.Combine(rootPath, relativePath, fileName);
						// Path.Combine joins with backslashes, so the URL is normalised:
						// root\WeiXin\Activity\CollectZan\x.jpg becomes
						// root/WeiXin/Activity/CollectZan/x.jpg.
						imgUrl = imgUrl.Replace("\\", "/");
					}
				}
				// When img was empty or the save failed, the comment is still stored, with an
				// empty image URL.
				_activityService.AddWeiXinActivityCollectZanComment(activityId, openId, content, imgUrl);
				return Content(JsonConvert.SerializeObject(new { error = 0, msg = "" }));
			}

		}
	}
}
