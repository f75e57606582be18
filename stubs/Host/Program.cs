// Starts the app headless and reads one command a line from standard input until quit.
using MelnoRen.Stubs.Host;

using var anfitrion = Anfitrion.Iniciar();
Console.WriteLine("MelnoRen headless host: show, type NAME TEXT, pick NAME N, tap NAME-or-text, tab N, date NAME yyyy-MM-dd, go ROUTE, quit");
string linea;
while ((linea = Console.ReadLine()) != null && linea.Trim() != "quit")
{
    Console.Write(anfitrion.Ejecutar(linea));
}
