/*
 * Holds a type, a code and a name as strings.
 */
using System;

namespace EntityModel.Models
{
    public class Oxclocar
    {
        public string Type { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
    }
}
