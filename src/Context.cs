/*
 * Entity Framework Core context that opens the SQLite file adomsdb.sqlite3 in the current working
 * directory and exposes one set per table or view, each named after its entity class.
 */
using Microsoft.EntityFrameworkCore;
using System.IO;
using System.Windows;

namespace Adoms
{
    class Context : DbContext
    {
        /// <summary>
        /// EF Core assigns these sets when the context is built. Since OnModelCreating adds no
        /// configuration, each set maps by convention to the table or view named after the
        /// property.
        /// </summary>
        public DbSet<Config>? Config { get; set; }
        public DbSet<Errorlist>? Errorlist { get; set; }
        public DbSet<Untensya>? Untensya { get; set; }
        public DbSet<Soshiki>? Soshiki { get; set; }
        public DbSet<Kinmu>? Kinmu { get; set; }
        public DbSet<Kinmugoukei>? Kinmugoukei { get; set; }
        public DbSet<Vuntensya>? Vuntensya { get; set; }
        public DbSet<Vkinmugoukei>? Vkinmugoukei { get; set; }
        public DbSet<Unkou>? Unkou { get; set; }
        public DbSet<Unkoukei>? Unkoukei { get; set; }
        public DbSet<Vunkoukei>? Vunkoukei { get; set; }

        public string DbPath { get; }

        public Context()
        {
            string exeFolderName;

            //Debug時を取得して試用する
            exeFolderName = System.IO.Directory.GetCurrentDirectory();

            DbPath = exeFolderName + "\\adomsdb.sqlite3";
            // A missing file only raises an error box. The constructor still finishes with the
            // same path, so the caller gets a context either way.
            if (File.Exists(DbPath) == false)
            {
                MessageBox.Show("DBに接続できません", "セットアップして下さい", MessageBoxButton.OK, MessageBoxImage.Error);

                DbPath = exeFolderName + "\\adomsdb.sqlite3";
            }
        }

        protected override void OnConfiguring(DbContextOptionsBuilder options) => options.UseSqlite($"Data Source={DbPath}");

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
        }

    }
}
