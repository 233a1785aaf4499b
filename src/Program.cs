/*
 * Fetches a customer list from a web API using Basic authentication and prints each name to the
 * console. Main starts the async fetch and blocks on its result. Any failure, whether from HTTP or
 * reported by the service, is printed as its innermost exception message.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using System.Net.Http;
using System.Net;
using Newtonsoft.Json;

namespace PruebaApiTortaLia
{
    class Program
    {
        static readonly string EMAIL = Environment.GetEnvironmentVariable("API_EMAIL"); // The user, from the setting API_EMAIL
        static readonly string CLAVE = Environment.GetEnvironmentVariable("API_CLAVE"); // The password, from the setting API_CLAVE
        static void Main(string[] args)
        {
            try
            {

                var llamada = ObtenerListadoClientesAsync();
                // Result blocks and wraps failures in AggregateException, which is why the catch
                // calls GetBaseException to reach the original message.
                List<Cliente> listado_clientes =  llamada.Result;

                foreach (var cliente in listado_clientes)
                {
                    Console.WriteLine(cliente.Name);
                }



            }catch(Exception e)
            {
                Console.WriteLine(e.GetBaseException().Message);
            }

            Console.ReadLine();
        }




        public static async Task<List<Cliente>> ObtenerListadoClientesAsync()
        {

            // When API_URL is unset, the default host is used; the path and query are appended
            // unchanged.
            string url = (Environment.GetEnvironmentVariable("API_URL") ?? "https://www.tortalia.net") + "/api/Customers?skip=0&appid=<app-id>&company=Demo_Premium&role=Administradores";
                    
            // The credentials are email:password, encoded as ASCII and then Base64; an unset
            // variable formats as an empty string.
            string cadena_autenticacion = string.Format("{0}:{1}", EMAIL, CLAVE);          
            byte[] bytes_autenticacion = System.Text.Encoding.ASCII.GetBytes(cadena_autenticacion);
            String header = System.Convert.ToBase64String(bytes_autenticacion);


            using HttpClient client = new HttpClient();

            client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Basic", header);
            
            using HttpResponseMessage response = await client.GetAsync(url);



            // Any status other than 200 counts as failure, including other 2xx codes.
            if (response.StatusCode != HttpStatusCode.OK)
            {
                throw new ApplicationException("ERROR");
            }

            string apiResponseString = await response.Content.ReadAsStringAsync();
            ListadoClientes mensaje_retornado = JsonConvert.DeserializeObject<ListadoClientes>(apiResponseString);

            // A 200 reply can still report failure in its body, and its message becomes the
            // exception text.
            if (!(mensaje_retornado.success))
            {
                throw new Exception(mensaje_retornado.message);
            }
            else
            {
                List<Cliente> listado_clientes = mensaje_retornado.data;
                return listado_clientes;
            }


        }

    }
}
