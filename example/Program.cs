/*
 * Demonstrates the entity round trip: Main rebuilds the Book table through DbSql, then saves,
 * updates and deletes books through DialectFactory dialects, calling Print after each step to read
 * the table back through TObject.
 */
using System;
using System.Collections.Generic;
using BRARORIA.DAL.DBExtend;
using BRARORIA.SPL.Factory;
using BRARORIA.SPL.ORM;

namespace BRARORIA.SPL.Example
{
    /// <summary>
    /// 示例：建表，保存两本书，修改一本，读回，删除一本
    /// </summary>
    public class Program
    {
        public static void Main(string[] args)
        {
            DbSql db = new DbSql();
            // Dropping first means every run starts from an empty table.
            db.ExecuteSql("drop table if exists Book; create table Book (Id INTEGER PRIMARY KEY AUTOINCREMENT, Title TEXT, Price REAL)");

            Book first = new Book();
            first.Title = "SQL for Beginners";
            first.Price = 25.5m;
            Book second = new Book();
            second.Title = "C# in Practice";
            second.Price = 40m;
            Console.WriteLine("Save: " + DialectFactory.instance(first).Save() + ", " + DialectFactory.instance(second).Save());
            IList<Book> books = Print();

            Book changed = books[0];
            // Trace: the first saved book has Price 25.5, so the update writes 30.0.
            changed.Price = changed.Price + 4.5m;
            Console.WriteLine("Update: " + DialectFactory.instance(changed).Update());
            books = Print();

            // books[1] is the second saved book because Print orders by Id.
            Console.WriteLine("Delete: " + DialectFactory.instance(books[1]).Delete());
            Print();
        }

        private static IList<Book> Print()
        {
            IList<Book> books = new TObject<Book>("select * from Book order by Id").DatatableToObject<Book>();
            // A null result becomes an empty list so the loop always has a list to walk.
            if (books == null)
            {
                books = new List<Book>();
            }
            foreach (Book book in books)
            {
                Console.WriteLine("  " + book.Id + " | " + book.Title + " | " + book.Price);
            }
            return books;
        }
    }
}
