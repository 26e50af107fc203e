namespace ChangeSoundSettings { public class Program { public static void Main(string[] a){} } }
