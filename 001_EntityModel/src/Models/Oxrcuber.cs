/*
 * Pairs a customer code with a nullable float value and offers a constructor that sets both.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;
using NetTopologySuite.Geometries;

namespace EntityModel.Models
{
    public class Oxrcuber
    {
        public Oxrcuber() { }
        /// <summary>
        /// The cubicRate argument is stored in Cube; passing null leaves Cube null.
        /// </summary>
        public Oxrcuber(string CustCode, float? cubicRate)
        {
            this.CustCode = CustCode;
            this.Cube = cubicRate;
        }
        public string CustCode { get; set; }
        public float? Cube { get; set; }
    }
}
