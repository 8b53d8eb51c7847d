using System.Runtime.CompilerServices;

// The tests reach the program's internal checks (error handlers, method helper).
[assembly: InternalsVisibleTo("Belrador.Tests")]
