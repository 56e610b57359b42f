/*
 * Reports build information at V22/Api/ping without touching the business context, since it
 * derives from ControllerBase rather than RootApiController.
 */
using System;
using System.IO;
using System.Reflection;
using EntityModel.Models;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;

namespace V22WebAPi.Controllers
{
    [Route("V22/Api/ping")]
    [ApiController]
    public class PingController: ControllerBase
    {
        [HttpGet]
        
        public IActionResult Getversion()
        {
            PingModel pingModel = new PingModel();
            Version version = Assembly.GetExecutingAssembly().GetName().Version;
            DateTime lastModified = new FileInfo(Assembly.GetExecutingAssembly().Location).LastWriteTime;
            // startTime is the assembly file's write time round-tripped through its string form,
            // so it equals buildtime to the second.
            DateTime startTime = DateTime.Parse(lastModified.ToString());
            pingModel.buildtime = lastModified.ToString();
            pingModel.buildnumber = version.ToString();
            pingModel.startTime = startTime.ToString();
            // The model is serialized with Newtonsoft and returned through Content, bypassing the
            // configured output formatters.
            string responseJson = JsonConvert.SerializeObject(pingModel);
            return Content(responseJson);
        }
    }

   
}
