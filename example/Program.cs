using System;
using System.Linq;
using System.Reflection;
using XBSEOTools;

/// <summary>
/// Example.exe OUTIL ADRESSE [MOT_CLE] : crée l'outil de ce nom, lance exec() et affiche son
/// résultat puis getStatus()
/// </summary>
class Example
{
    static void Main(string[] largs)
    {
        ConstructorInfo constructor = typeof(SEOTools).Assembly.GetType("XBSEOTools." + largs[0], true).GetConstructors()[0];
        // chaque paramètre du constructeur reçoit la valeur de son nom
        object[] values = constructor.GetParameters().Select(p => p.Name == "laddress" ? largs[1] : p.Name == "lkeyword" ? largs[2] : (object)largs[0]).ToArray();
        SEOTools tool = (SEOTools)constructor.Invoke(values);
        Console.WriteLine(tool.exec());
        Console.WriteLine(tool.getStatus());
    }
}
