/*
 * Records a GPS fix from a driver's device. It checks that the driver exists and finds the
 * driver's Oxvshede row. It uses that row's fleet number to find the Oxvveche row. It then writes
 * a vehicle-tracking row and creates or updates the status row for that fleet number with the same
 * position, battery and sentence text. It returns 0 when a lookup finds nothing, a success
 * GPSResponse when both writes finish, or null after any exception.
 */
using BusinessTeir.BusinessObjects;
using EntityModel.Models;
using NodaTime;
using System;

namespace BusinessTeir.BusinessObjects
{
    public class GPSUpdateManager : RootManager
    {
        public object GPSUpdate(GPSModel gps)
        {
            try
            {
                string fleetno = "";
                // The early return is a boxed int 0 rather than a GPSResponse, so callers
                // receiving object must tell the result kinds apart.
                if (GetOxvdrivrRepository().Get(gps.userInfo.driver) == null)
                {
                    return 0;
                }
                Oxvshede oxvshede = GetOxvshedeRepository().GetByDriverCode(gps.userInfo.driver);

                if (oxvshede == null)
                {
                    return 0;
                }

                // The vehicle is found through the FleetNo stored on the driver's row, and fleetno
                // is then taken from the vehicle row itself.
                Oxvveche oxvveche = GetOxvvecheRepository().GetVehicleCode(oxvshede.FleetNo);
                if (oxvveche == null)
                {
                    return 0;
                }

                fleetno = oxvveche.FleetNo;
                Vehicletracking tracking = new Vehicletracking()
                {
                    Userid = gps.userInfo.userId,
                    Fleetno = fleetno,
                    Comment = gps.gprmc,
                    Content = gps.battery.ToString(),
                    Latitude = gps.latitude,
                    Longtitude = gps.longitude,
                    Pdatime = null,
                    Servertime = null,
                };


                // tracking is a new object yet goes through Update; status.Gpsid below copies
                // tracking.Id as it stands after this call returns.
                GetVehicleTrackingRepository().Update(tracking);

                Vehiclestatus status = GetVehicleStatusRepository().Get(fleetno);
                Boolean updateFlag = true;
                // A status row is created when none exists; existing rows are passed to Update.
                if (status == null)
                {
                    status = new Vehiclestatus();
                    status.Fleetno = fleetno;
                    updateFlag = false;
                }
                status.Gpsid = tracking.Id;
                status.Userid = gps.userInfo.userId;
                status.Comment = gps.gprmc;
                // Pdatime and Servertime are set to null on both the tracking and the status row.
                status.Pdatime = null;
                status.Servertime = null;
                status.Latitude = gps.latitude;
                status.Longtitude = gps.longitude;
                status.Content = gps.battery.ToString();

                if (updateFlag == true)
                {
                    GetVehicleStatusRepository().Update(status);
                }
                else
                {
                    GetVehicleStatusRepository().Create(status);
                }

                var response = new GPSResponse();
                response.resultCode = 0;
                response.result = true;


                return response;
            }
            catch (Exception)
            {
            }
            // Reached only after an exception is caught; a tracking row already written before a
            // failing status write is not undone here.
            return null;
        }
    }
}
