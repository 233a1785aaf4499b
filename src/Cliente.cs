/*
 * Carries one customer entry, an ID and a name, read from the service's JSON.
 */
using System;

namespace PruebaApiTortaLia
{
    public class Cliente
    {
        public Guid ID { get; set; }

        public String Name { get; set; }
    }
}
