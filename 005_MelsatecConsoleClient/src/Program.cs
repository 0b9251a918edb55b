/*
 * Inserts one sample person through a generic data context and prints the ID read back from it. It
 * then fetches the person whose ID is 3 by example and lists people ordered by first name through
 * the service.
 */
using System;
using System.Linq;
using Melsatec.ORM;
using Melsatec.ConsoleClient.Model;
using Melsatec.ConsoleClient.Service;

namespace Melsatec.ConsoleClient
{
    class Program
    {
        static void Main(string[] args)
        {
            DataContext<Kisi> singleEntityDataContext = new DataContext<Kisi>();

            Kisi k = new Kisi
            {
                Ad = "Deniz",
                Soyad = "Yıldırım",
                TelNo = "5550100"
            };

            singleEntityDataContext.InsertEntity(k);

            Console.WriteLine("Eklenen Kisi'nin ID'si: {0}", k.KisiID);

            // First() throws if no record matches the example.
            Console.WriteLine("ID'si 3 olan kişi " + singleEntityDataContext.GetByExample(new Kisi { KisiID = 3 }).First());

            KisiService kisiService = new KisiService();

            kisiService.GetAllOrderByName().ForEach(kisi => Console.WriteLine(kisi.ToString()));
        }
    }
}
