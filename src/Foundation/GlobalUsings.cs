// Files across the program name the property-changed linker's classes as
// PropertyChangedLinker.PropertyChangedLinks without importing PortfolioManager.Util; the alias
// makes that name reach the namespace from every file.
global using PropertyChangedLinker = PortfolioManager.Util.PropertyChangedLinker;
