// Stand-in for the outside customers API, which no machine here reaches: it answers
// GET /api/Customers from a data file. Run: dotnet run --project stubs -- PREFIX DATA_FILE
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ApiStub
{
    class ServidorApi
    {
        static void Main(string[] args)
        {
            JObject datos = JObject.Parse(File.ReadAllText(args[1]));
            HttpListener servidor = new HttpListener();
            servidor.Prefixes.Add(args[0]);
            servidor.Start();

            while (true)
            {
                HttpListenerContext contexto = servidor.GetContext();
                Responder(contexto.Request, contexto.Response, datos);
                contexto.Response.Close();
            }
        }

        static void Responder(HttpListenerRequest peticion, HttpListenerResponse respuesta, JObject datos)
        {
            if (peticion.Url.AbsolutePath != "/api/Customers")
            {
                respuesta.StatusCode = 404;
                return;
            }

            // Basic authentication: "user:password" in Base64, checked against the file's accounts.
            string cabecera = peticion.Headers["Authorization"] ?? "";
            string[] credenciales = cabecera.StartsWith("Basic ")
                ? Encoding.UTF8.GetString(Convert.FromBase64String(cabecera.Substring(6))).Split(':', 2)
                : new string[0];
            if (credenciales.Length != 2 || (string)datos["cuentas"][credenciales[0]] != credenciales[1])
            {
                respuesta.StatusCode = 401;
                return;
            }

            string empresa = peticion.QueryString["company"] ?? "";
            JArray clientes = (JArray)datos["empresas"][empresa];
            int saltar;
            int.TryParse(peticion.QueryString["skip"], out saltar);
            string cuerpo = clientes == null
                ? JsonConvert.SerializeObject(new { success = false, message = "No existe la empresa " + empresa })
                : JsonConvert.SerializeObject(new { success = true, message = "", data = clientes.Skip(saltar) });

            byte[] contenido = Encoding.UTF8.GetBytes(cuerpo);
            respuesta.ContentType = "application/json; charset=utf-8";
            respuesta.OutputStream.Write(contenido, 0, contenido.Length);
        }
    }
}
