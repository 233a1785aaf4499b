/*
 * Mirrors the service's JSON reply: a success flag, an error message and the customer list.
 */
using System;
using System.Collections.Generic;

namespace PruebaApiTortaLia
{
    public class ListadoClientes
    {
        public Boolean success { get; set; }

        public string message { get; set; }

        public List<Cliente> data { get; set; }
    }
}
