// Stand-in for the Facebook SDK: only its namespace, which HelpControl names in a using.
namespace Facebook {
}
