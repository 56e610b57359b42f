/*
 * Records a batch of scans from a mobile device, each scan carrying a reference number first and a
 * numeric value second. BatchSOGUpdate converts the device time once and loads the matching items
 * and consignments for all scans in one pass. It then handles each scan in turn: it writes a
 * ScanIn tracking record, adds a ConStage record when the stage property exists, and optionally
 * writes a signature file and photo records. The record that JobTrackingInsertProcess returns
 * supplies the job id, reference and Id that the signature file name and photo records use.
 */
using BusinessTeir.BusinessObjects;
using BusinessTeir.Framework.Utils;
using DAOTeir.ListHelpers;
using DAOTeir.ListEnvelopes;
using EntityModel.Models;
using System;
using System.Collections.Generic;
using System.IO;
using NodaTime;
using System.Linq;
using System.Text;
using EntityModel.PartialModel;
namespace BusinessTeir.BusinessObjects
{
    public class BatchSOGManager : RootManager
    {

        public void BatchSOGUpdate(BatchSOGModel model)
        {
            string signaturePath = Path.Combine(Directory.GetCurrentDirectory(), "Signature");
            List<string> conRefnos = new List<string>();
            // model.time is milliseconds since the Unix epoch in UTC, so 1000 gives 00:00:01 on 1
            // January 1970 UTC, which is then shifted to the server's local zone.
            DateTime dateTimeval=new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            dateTimeval=dateTimeval.AddMilliseconds(model.time);
            DateTime deviceTime=dateTimeval.ToLocalTime();
            // A null result here means no ConStage records are written for any scan.
            Igxxprope userPropertys=GetIgxxpropeRepository().Get("mobile", "ma.sogConsignmentStage");
            // ASCII encoding gives one byte per character, so any non-ASCII character becomes '?'.
            // The same bytes go into every ScanIn record and into each signature file.
            byte[] image = Encoding.ASCII.GetBytes(model.signature);
            foreach (List<string> scan in model.scans)
            {
                string con = scan[0];
                conRefnos.Add(con);
            }
            var itemlist=GetOxcitemeRepository().GetScanItems(conRefnos);
            // DocNo is read through .Value, so every matched item is expected to have one.
            var consignmentlist=GetOxcconneRepository().ConsignmentIByConIds(itemlist.Distinct().Select(s=>s.DocNo.Value).ToList());
            foreach (List<string> scan in model.scans)
            {
                Jobtracking track = JobTrackingInsertProcess(model,deviceTime,userPropertys, image, itemlist,consignmentlist,scan);
                // Signature files are written only when a signer is supplied.
                if (model.signer != null)
                {
                    SignatureImageProcess(model,signaturePath, deviceTime, image, track);
                }
                if (model.photoList != null)
                {
                    SogPhotoProcess(model, deviceTime, track);
                }
            }

        }

        /// <summary>
        /// Each photo becomes its own SOGPhoto record, linked to the scan record through Value1 =
        /// jt.Id, with the message in Content and the image type in Comment.
        /// </summary>
        private void SogPhotoProcess(BatchSOGModel model, DateTime deviceTime, Jobtracking jt)
        {

            foreach (PhotoList image in model.photoList)
            {
                Jobtracking photojt = new Jobtracking();
                photojt.Jobid = jt.Jobid;
                photojt.Jobref = jt.Jobref;
                photojt.Eventtype = "SOGPhoto";
                photojt.Image =Encoding.ASCII.GetBytes(image.image);
                photojt.Signer = model.signer;
                photojt.Value1 = jt.Id;
                photojt.Value2 = model.quantity;
                photojt.Starttime = LocalDateTime.FromDateTime(deviceTime);

                photojt.Content = image.message;
                photojt.Comment = image.imageType;
                this.GetJobTrackingRepository().CreateJob(photojt,model.userInfo.userId, model.timezone, deviceTime, Convert.ToDecimal(model.loc.latitude), Convert.ToDecimal(model.loc.longitude));
            }
        }

        private Jobtracking JobTrackingInsertProcess(BatchSOGModel model, DateTime deviceTime, Igxxprope userPropertys,byte[] image, List<Oxciteme> itemlist,List<Oxcconne> consignmentlist,List<string> scan)
        {
            Jobtracking jt = new Jobtracking();
            // This takes the first item whose RefNo matches the scanned reference, and gives null
            // when nothing matches.
            jt.Jobid = itemlist.Where(s => s.RefNo == scan[0]).Select(s => s.DocNo).FirstOrDefault();
            jt.Jobref =itemlist.Where(s => s.RefNo == scan[0]).Select(s => s.RefNo).FirstOrDefault();
            jt.Eventtype = "ScanIn";
            jt.Image = image;
            jt.Signer = model.signer;
            // scan[1] must parse as a decimal in the current culture, or Convert throws.
            jt.Value1 = Convert.ToDecimal(scan[1]);
            jt.Value2 = model.quantity;
            jt.Starttime = LocalDateTime.FromDateTime(deviceTime);
            jt.Content = scan[0];
            // jt is reassigned to the record that CreateJob returns, which is the one later steps
            // read.
            jt = this.GetJobTrackingRepository().CreateJob(jt, model.userInfo.userId, model.timezone, deviceTime, Convert.ToDecimal(model.loc.latitude), Convert.ToDecimal(model.loc.longitude));
            if (userPropertys != null)
            {
                // A fresh object keeps the ConStage record separate from the stored ScanIn record.
                // It copies the shared fields, but not Eventtype, Content or Comment.
                jt = new Jobtracking { Jobid = jt.Jobid, Jobref = jt.Jobref, Image = jt.Image, Signer = jt.Signer, Value1 = jt.Value1, Value2 = jt.Value2, Starttime = jt.Starttime };
                jt.Eventtype = "ConStage";
                jt.Content = itemlist.Where(s => s.RefNo == scan[0]).Select(s => s.RefNo).FirstOrDefault();
                jt.Comment = userPropertys.PropValue;
                var stageNum = consignmentlist.Where(s => s.RefNo == jt.Content).Select(s => s.StageNum).FirstOrDefault();
               
                // Only a consignment with a positive stage has its stage examined. Otherwise the
                // ConStage record keeps the Value1 copied from the scan.
                if (stageNum != null && stageNum>0)
                {
                    var consignmentupdate = consignmentlist.Where(s => s.RefNo == jt.Content).FirstOrDefault();
                    // DEL moves the consignment to stage 5 once. For example, stage 3 becomes 5
                    // and is saved, while stage 5 is left unchanged, and either way Value1 records
                    // the resulting stage.
                    if (userPropertys.PropValue == "DEL")
                    {
                        stageNum = consignmentupdate.StageNum;
                        if(stageNum!=5)
                        {
                        consignmentupdate.StageNum =  5;
                        GetOxcconneRepository().Update(consignmentupdate);
                        }
                    }
                    jt.Value1 = consignmentupdate.StageNum;
                   jt = this.GetJobTrackingRepository().CreateJob(jt,model.userInfo.userId, model.timezone, deviceTime, Convert.ToDecimal(model.loc.latitude), Convert.ToDecimal(model.loc.longitude));
                }
                else
                {
                    jt = this.GetJobTrackingRepository().CreateJob(jt,model.userInfo.userId, model.timezone, deviceTime, Convert.ToDecimal(model.loc.latitude), Convert.ToDecimal(model.loc.longitude));
                }

            }
            // This returns the ConStage record when the stage property exists, and otherwise the
            // ScanIn record.
            return jt;
        }

        private static void SignatureImageProcess(BatchSOGModel model,string signaturePath, DateTime deviceTime, byte[] image, Jobtracking jt)
        {
            string filePath;
            // Files go under Signature/{userId}/{device date}/, named {userId}_{Jobref}_{Id}.png.
            signaturePath = signaturePath + "/" + model.userInfo.userId+"/"+ LocalDate.FromDateTime(deviceTime).ToString()+"/";
            string fileName = model.userInfo.userId+"_" + jt.Jobref + "_" + jt.Id;
            Directory.CreateDirectory(signaturePath);
            // FileMode.CreateNew throws if that file already exists, so a repeated user, reference
            // and Id on one date fails here.
            FileStream fs = new FileStream(signaturePath + fileName + ".png", FileMode.CreateNew);
            UriBuilder uriBuilder = new UriBuilder();
            uriBuilder.Scheme = Uri.UriSchemeFile;
            uriBuilder.Host = string.Empty;
            uriBuilder.Path = fs.Name;
            filePath = uriBuilder.Uri.AbsoluteUri;
            BinaryWriter writer = new BinaryWriter(fs);
            writer.Write(image, 0, image.Length);
            // Closing the writer also closes the underlying FileStream.
            writer.Close();
        }

    }
}
