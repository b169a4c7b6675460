/*
 * Describes where an exchange is based as a country code with an optional subdivision code, and
 * offers a fixed set of such values through static properties: countries at the top level, and
 * Canadian provinces and U.S. states in nested classes. The constructor is private, so only these
 * properties create instances, and each property read builds a new object. Identity rests entirely
 * on the ToString text, either "country" or "country,subdivision", which both Equals and
 * GetHashCode use. Separate reads of the same property are therefore equal under Equals, but not
 * under ==, which compares references because no operator is overloaded here.
 */
namespace BRIRETO.Api.Utils
{
    /// <summary>
    /// Both fields are readonly and set once in the constructor, so an instance's text, and with it
    /// its hash code, never changes after creation; this keeps instances usable as dictionary or
    /// set keys.
    /// </summary>
    public class Location
    {
        /// <summary>
        /// Country code, passed as a non-null literal by every property shown, so ToString always
        /// starts with it.
        /// </summary>
        readonly string _country;
        /// <summary>
        /// Subdivision code: null for every top-level country property, and a province, territory
        /// or state code for the properties in the nested Canada and UnitedStatesOfAmerica classes.
        /// </summary>
        readonly string _subdivision;

        /// <summary>
        /// Private, so outside code cannot build arbitrary pairs; the nested classes can still call
        /// it because nested types can reach their containing type's private members. It checks
        /// neither argument.
        /// </summary>
        Location(string country, string subdivision)
        {
            _country = country;
            _subdivision = subdivision;
        }

        public override string ToString()
        {
            // A null or empty subdivision yields only the country, for example "DE". Otherwise a
            // comma with no space joins the two, so country "US" and subdivision "NY" give
            // "US,NY".
            return _country + (string.IsNullOrEmpty(_subdivision) ? string.Empty : "," + _subdivision);
        }

        public override bool Equals(object obj)
        {
            // Equality is by text alone: a non-Location, null included, is never equal, and two
            // Locations match when their ToString output matches, so an empty-string subdivision
            // would equal a null one.
            return obj is Location && obj.ToString() == ToString();
        }

        public override int GetHashCode()
        {
            // Hashes the same string that Equals compares, so Locations that are equal always
            // share a hash code.
            return ToString().GetHashCode();
        }


        /// <summary>
        /// The exchange is based in Andorra. Andorra is a sovereign state located on the Iberian Peninsula, in Western Europe, between France and Spain. It is one of the smallest countries in Europe with 468.2 km² (181.00 miles²).
        /// </summary>
        public static Location Andorra
        {
            // Each read builds a new instance with country "AD" and a null subdivision, so
            // ToString returns just "AD".
            get { return new Location("AD", null); }
        }

        /// <summary>
        /// The exchange is based in the United Arab Emirates. The United Arab Emirates is a federal absolute monarchy in Western Asia, at the southeast end of the Persian Gulf, bordering the Gulf of Oman and Saudi Arabia, bordering Oman on its east and Saudi Arabia on its south.
        /// </summary>
        public static Location UnitedArabEmirates
        {
            // ToString gives "AE" with no comma; Equals matches any other Location whose text is
            // also "AE".
            get { return new Location("AE", null); }
        }

        /// <summary>
        /// The exchange is based in Afghanistan. Afghanistan is a landlocked country located within South Asia and Asia, with a small foothold onto the Middle East. Afghanistan has an area of approximately 652,000 square kilometres (252,000 sq mi), making it the 40th largest country in the world.
        /// </summary>
        public static Location Afghanistan
        {
            // Country-only value "AF"; its hash code is the hash of the string "AF".
            get { return new Location("AF", null); }
        }

        /// <summary>
        /// The exchange is based in Antigua and Barbuda. Antigua and Barbuda is an island country in the Caribbean comprising the two main islands – Antigua and Barbuda – along with other smaller islands in the area.
        /// </summary>
        public static Location AntiguaAndBarbuda
        {
            // Two reads return distinct objects that are equal under Equals, since both render as
            // "AG", yet == between them is false.
            get { return new Location("AG", null); }
        }

        /// <summary>
        /// The exchange is based in Anguilla. Anguilla is a British Overseas Territory in the Leeward Islands of the Lesser Antilles, an arc of the eastern Caribbean Sea. The territory includes the main island of Anguilla and a number of small coral islands.
        /// </summary>
        public static Location Anguilla
        {
            // The null subdivision leaves the text as "AI", the value that Equals and GetHashCode
            // both work from.
            get { return new Location("AI", null); }
        }

        /// <summary>
        /// The exchange is based in Albania. Albania is a country in Southeastern Europe, in the Western Balkans, bordering Greece to the south-east, Montenegro to the north-west, Kosovo to the north-east and the Republic of Macedonia to the east.
        /// </summary>
        public static Location Albania
        {
            // Renders as "AL", which differs from the "US,AL" of the Alabama property, so the two
            // never compare equal.
            get { return new Location("AL", null); }
        }

        /// <summary>
        /// The exchange is based in Armenia. Armenia is a landlocked Caucasian state in Eurasia, with an area of 29,743 km2 and a population of around 3 million.
        /// </summary>
        public static Location Armenia
        {
            // Builds country "AM" without a subdivision; ToString and equality use "AM" alone.
            get { return new Location("AM", null); }
        }

        /// <summary>
        /// The exchange is based in Netherlands Antilles. The Netherlands Antilles were an autonomous country within the Kingdom of the Netherlands until its dissolution on 10 October 2010.
        /// </summary>
        public static Location NetherlandsAntilles
        {
            // A new object on every read whose text is "AN"; compare it with Equals rather than
            // ==.
            get { return new Location("AN", null); }
        }

        /// <summary>
        /// The exchange is based in Angola. Angola is a country of southwestern, west-central Africa, bordered by Namibia to the south, the Democratic Republic of Congo to the north east, and Zambia to the east, and Congo adjacent to the north.
        /// </summary>
        public static Location Angola
        {
            // ToString returns "AO", and any Location printing "AO" is equal to this one.
            get { return new Location("AO", null); }
        }

        /// <summary>
        /// The exchange is based in Antarctica. The Antarctic region covers the continent of Antarctica and the island territories located south of 60° south latitude. All of the continent south of the 60th parallel south is subject to the Antarctic Treaty of 1959.
        /// </summary>
        public static Location Antarctica
        {
            // Country-only Location "AQ"; its hash code comes from the string "AQ".
            get { return new Location("AQ", null); }
        }

        /// <summary>
        /// The exchange is based in Argentina. Argentina is the second largest country in South America after Brazil and the eighth largest in the world, with a total area of 2,780,400 km2 (1,073,500 sq mi).
        /// </summary>
        public static Location Argentina
        {
            // Text "AR" differs from "US,AR" for the Arkansas property, so the country and the
            // state stay distinct.
            get { return new Location("AR", null); }
        }

        /// <summary>
        /// The exchange is based in American Samoa. American Samoa, officially the Territory of American Samoa, is an unincorporated and unorganized territory of the United States, located in the South Pacific Ocean, east of Samoa (formerly Western Samoa) and Fiji.
        /// </summary>
        public static Location AmericanSamoa
        {
            // Null subdivision, so the result prints as "AS" with no trailing comma.
            get { return new Location("AS", null); }
        }

        /// <summary>
        /// The exchange is based in Austria. Austria is a landlocked country of roughly 8.9 million people in Central Europe. The country is bordered by the Czech Republic to the north, Germany to the northwest, Slovakia to the northeast, Hungary to the east, Slovenia and Italy to the south, and Switzerland and Liechtenstein to the west.
        /// </summary>
        public static Location Austria
        {
            // Each access allocates a fresh "AT" Location that is equal under Equals to every
            // earlier one.
            get { return new Location("AT", null); }
        }

        /// <summary>
        /// The exchange is based in Australia. Australia, officially the Commonwealth of Australia, is a country in the Southern Hemisphere comprising the mainland of the Australian continent, the island of Tasmania and numerous smaller islands.
        /// </summary>
        public static Location Australia
        {
            // Renders as "AU"; equality and hashing both derive from that two-letter text.
            get { return new Location("AU", null); }
        }

        /// <summary>
        /// The exchange is based in Aruba. Aruba is an autonomous island country within the Kingdom of the Netherlands, located 28 km west of the Venezuelan peninsula of Paraguaná. Together with the other ABC islands, Bonaire and Curaçao, it forms the Leeward Antilles.
        /// </summary>
        public static Location Aruba
        {
            // Country "AW" with no subdivision, giving the text "AW".
            get { return new Location("AW", null); }
        }

        /// <summary>
        /// The exchange is based in Åland Islands. Åland is a 13,000-island archipelago in the Baltic Sea at the entrance to the Gulf of Bothnia, about halfway between Sweden and Finland. Åland is a region of Finland, and has its own flag, language, coat of arms and symbols.
        /// </summary>
        public static Location AlandIslands
        {
            // ToString yields "AX"; a Location built elsewhere with the same text would be equal
            // to it.
            get { return new Location("AX", null); }
        }

        /// <summary>
        /// The exchange is based in Azerbaijan. Azerbaijan, officially the Republic of Azerbaijan, is a country at the crossroads of Eastern Europe and Western Asia, on the western shore of the Caspian Sea, at the south end of the Caucasus, commonly grouped with both Western Asia, because of their shared Turkic heritage and culture, and Eastern Europe. Azerbaijan is bounded by the Caspian Sea to the east, Russia to the north, Georgia to the northwest, Armenia to the west and Iran to the south and southeast.
        /// </summary>
        public static Location Azerbaijan
        {
            // Prints "AZ", which is distinct from the "US,AZ" produced by the Arizona property.
            get { return new Location("AZ", null); }
        }

        /// <summary>
        /// The exchange is based in Bosnia and Herzegovina. Bosnia and Herzegovina, also called Bosnia–Herzegovina and often known as Bosnia, is a country located in south-eastern Europe, on the Balkan peninsula. Bosnia and Herzegovina borders Croatia to the north, west and south, Serbia to the east and Montenegro to the southeast. Sarajevo is the capital and largest city.
        /// </summary>
        public static Location BosniaAndHerzegovina
        {
            // A new "BA" instance on every read; its hash is that of "BA".
            get { return new Location("BA", null); }
        }

        /// <summary>
        /// The exchange is based in Barbados. Barbados is a Caribbean island country and the easternmost of the Lesser Antilles in the Caribbean Sea. It is about 34 kilometres (21 mi) in length and 23 km (14 mi) in width. It lies in the western North Atlantic at the eastern boundary of the Caribbean Sea.
        /// </summary>
        public static Location Barbados
        {
            // Country-only text "BB" is what Equals compares against.
            get { return new Location("BB", null); }
        }

        /// <summary>
        /// The exchange is based in Bangladesh. Bangladesh, officially the People's Republic of Bangladesh, is a country in South Asia. Bangladesh is bordered by India on all sides except for a small border with Myanmar to the far southeast, and by the Bay of Bengal to the south.
        /// </summary>
        public static Location Bangladesh
        {
            // Null subdivision leaves ToString as plain "BD".
            get { return new Location("BD", null); }
        }

        /// <summary>
        /// The exchange is based in Belgium. Belgium, officially the Kingdom of Belgium, is a federal parliamentary monarchy in Western Europe, bordered by the Netherlands, Germany, Luxembourg, France and the North Sea. It covers an area of 30,528 km2 (11,787 sq mi) and has a population of more than 11 million, making it the 22nd most densely populated country in the world.
        /// </summary>
        public static Location Belgium
        {
            // Two reads are equal by Equals because both render "BE", but they are not the same
            // reference.
            get { return new Location("BE", null); }
        }

        /// <summary>
        /// The exchange is based in Burkina Faso. Burkina Faso is a landlocked country in Western Africa. It is bordered by six countries: Mali to the north, Niger to the east, Benin to the southeast, Togo and Ghana to the south, and Cote d'Ivoire to the southwest.
        /// </summary>
        public static Location BurkinaFaso
        {
            // Builds "BF" with no subdivision, so no comma appears in its text.
            get { return new Location("BF", null); }
        }

        /// <summary>
        /// The exchange is based in Bulgaria. Bulgaria, officially the Republic of Bulgaria, is a country in Southeastern Europe, south of the Danube river. Bulgaria is bordered by Romania to the north, Serbia and the Republic of Macedonia to the west, as well as Greece and Turkey to the south. The Black Sea defines the extent of the country to the east.
        /// </summary>
        public static Location Bulgaria
        {
            // Text "BG"; its hash code is the hash of that string.
            get { return new Location("BG", null); }
        }

        /// <summary>
        /// The exchange is based in Bahrain. Bahrain is an island country in the Persian Gulf. It consists of a small archipelago centered around Bahrain Island, situated between Qatar and the northeast coast of Saudi Arabia. Bahrain is known as the ″Pearl of the Gulf″ for its rich natural pearl industry.
        /// </summary>
        public static Location Bahrain
        {
            // A fresh object each time whose ToString is "BH".
            get { return new Location("BH", null); }
        }

        /// <summary>
        /// The exchange is based in Burundi. Burundi, officially the Republic of Burundi, is a landlocked country in the African Great Lakes region of East Africa. It is bordered by Rwanda to the north, Tanzania to the east and south, and the Democratic Republic of the Congo to the west.
        /// </summary>
        public static Location Burundi
        {
            // Country "BI" only; Equals succeeds against any Location whose text is "BI".
            get { return new Location("BI", null); }
        }

        /// <summary>
        /// The exchange is based in Benin. Benin, formerly Dahomey, is a country in Western Africa. It borders Togo to the west, Nigeria to the east and Burkina Faso and Niger to the north. It has a tiny coastline of only 121 km (75 mi) on the Bight of Benin, part of the Gulf of Guinea in the Atlantic Ocean.
        /// </summary>
        public static Location Benin
        {
            // Renders as "BJ", the sole basis for its equality and hash.
            get { return new Location("BJ", null); }
        }

        /// <summary>
        /// The exchange is based in Saint Barthélemy. Saint Barthélemy, officially the Collectivity of Saint Barthélemy, is a French island possession located in the Lesser Antilles. The territory comprises the main island as well as some neighbouring islets and is approximately 9.1 mi (15 km) north-northwest of St. Martin at its closest point.
        /// </summary>
        public static Location SaintBarthelemy
        {
            // Country-only value whose text is "BL".
            get { return new Location("BL", null); }
        }

        /// <summary>
        /// The exchange is based in Bermuda. Bermuda is a British overseas territory in the North Atlantic Ocean. It is in the western part of the North Atlantic, about 1,070 kilometres (660 miles) east-southeast of Cape Hatteras, North Carolina; 570 km (350 mi) east of Cape Fear, North Carolina; and 1,236 km (768 mi) south of Cape Sable Island, Nova Scotia.
        /// </summary>
        public static Location Bermuda
        {
            // ToString returns "BM", because the null subdivision adds nothing.
            get { return new Location("BM", null); }
        }

        /// <summary>
        /// The exchange is based in Brunei Darussalam. Brunei, officially Nation of Brunei, the Abode of Peace, sometimes called by the Arabic name of Darussalam, is a sovereign state located in Borneo, on the north coast of the island, facing the South China Sea and sharing a land border with Malaysia.
        /// </summary>
        public static Location BruneiDarussalam
        {
            // Each read gives a distinct "BN" object that is equal under Equals.
            get { return new Location("BN", null); }
        }

        /// <summary>
        /// The exchange is based in Bolivia. Bolivia, officially the Plurinational State of Bolivia, is a landlocked country in western-central South America. The constitutional capital of Bolivia is Sucre. La Paz is the seat of government, and financial and the largest city.
        /// </summary>
        public static Location Bolivia
        {
            // Text "BO"; hashing and equality both use it.
            get { return new Location("BO", null); }
        }

        /// <summary>
        /// The exchange is based in Bonaire, Sint Eustatius and Saba. Bonaire, Sint Eustatius and Saba make up the three Caribbean Netherlands special municipalities of the Netherlands. Bonaire lies off the coast of Venezuela.
        /// </summary>
        public static Location BonaireSintEustatiusAndSaba
        {
            // Builds country "BQ" with a null subdivision.
            get { return new Location("BQ", null); }
        }

        /// <summary>
        /// The exchange is based in Brazil. Brazil, officially the Federative Republic of Brazil is the largest country in South America. At 8.5 million square kilometers (3,287,597 sq mi) and with over 207 million people, Brazil is the world's fifth-largest country by area and the seventh most populous.
        /// </summary>
        public static Location Brazil
        {
            // Renders "BR"; == on two reads compares references and is false, while Equals is
            // true.
            get { return new Location("BR", null); }
        }

        /// <summary>
        /// The exchange is based in the Bahamas. The Bahamas, officially the Commonwealth of The Bahamas, is a country comprising over 700 islands, cays, and islets in the North Atlantic, and situated north of Cuba and Hispaniola (Haiti and the Dominican Republic), northwest of the Turks and Caicos Islands, east of Florida in the United States, and southeast of Bermuda. Its capital city is Nassau on the island of New Providence.
        /// </summary>
        public static Location Bahamas
        {
            // Country-only Location with the text "BS".
            get { return new Location("BS", null); }
        }

        /// <summary>
        /// The exchange is based in Bhutan. Bhutan, officially the Kingdom of Bhutan, is a landlocked country at the eastern end of the Himalayas between China and India.
        /// </summary>
        public static Location Bhutan
        {
            // ToString gives "BT" and GetHashCode hashes that string.
            get { return new Location("BT", null); }
        }

        /// <summary>
        /// The exchange is based in the Bouvet Island. Bouvet Island is a volcanic island in the South Atlantic ocean. It is a dependency of Norway and is along with Peter I Island and Queen Maud Land one of three dependent areas in Antarctica.
        /// </summary>
        public static Location BouvetIsland
        {
            // Null subdivision, so the result is the plain text "BV".
            get { return new Location("BV", null); }
        }

        /// <summary>
        /// The exchange is based in Botswana. Botswana, officially the Republic of Botswana, is a country in Southern Africa. The sovereign state of the Republic of Botswana is bordered to its south and to its southeast by South Africa, to its north by Zambia and to the northeast and east by Zimbabwe.
        /// </summary>
        public static Location Botswana
        {
            // A new "BW" instance per access; compare it by Equals.
            get { return new Location("BW", null); }
        }

        /// <summary>
        /// The exchange is based in Belarus. Belarus, officially the Republic of Belarus, is a country in Eastern Europe bordered by Russia to the north and east, Ukraine to the south, Poland to the west, and Lithuania and Latvia to the northwest.
        /// </summary>
        public static Location Belarus
        {
            // Text "BY" is what both Equals and GetHashCode read.
            get { return new Location("BY", null); }
        }

        /// <summary>
        /// The exchange is based in Belize. Belize is a country in Central America. Located on the Yucatan Peninsula, Belize is bordered by Mexico to the north, and Guatemala to the west and south, while to the east lies the Caribbean Sea.
        /// </summary>
        public static Location Belize
        {
            // Country "BZ" with no subdivision part.
            get { return new Location("BZ", null); }
        }

        /// <summary>
        /// The exchange is based in the Cocos Islands.
        /// </summary>
        public static Location CocosIslands
        {
            // Renders as "CC"; equal to any other Location printing "CC".
            get { return new Location("CC", null); }
        }

        /// <summary>
        /// The exchange is based in DR Congo. The Democratic Republic of the Congo is a state located in Central Africa. It is the second largest country on the continent (behind Algeria) and the 11th largest in the world; it has an area slightly smaller than that of Western Europe.
        /// </summary>
        public static Location DemocraticRepublicOfTheCongo
        {
            // Country-only value "CD"; its hash is that of "CD".
            get { return new Location("CD", null); }
        }

        /// <summary>
        /// The exchange is based in the Central African Republic. The Central African Republic is a landlocked country in Central Africa, north of the Congo River. It is bordered by Chad to the north, Sudan to the northeast, South Sudan to the southeast, the Democratic Republic of the Congo to the south, the Republic of the Congo to the southwest, and Cameroon to the west.
        /// </summary>
        public static Location CentralAfricanRepublic
        {
            // ToString yields "CF" without a comma.
            get { return new Location("CF", null); }
        }

        /// <summary>
        /// The exchange is based in the Republic of the Congo. The Republic of the Congo is a country located in Central Africa. Its neighbours are the Democratic Republic of the Congo to the south and east, Gabon to the west, Cameroon to the northwest, Central African Republic to the northeast, and Angola to the southwest across the Cabinda exclave exclusive economic zone.
        /// </summary>
        public static Location Congo
        {
            // Each read builds a separate "CG" object that is equal under Equals.
            get { return new Location("CG", null); }
        }

        /// <summary>
        /// The exchange is based in Switzerland. Switzerland, officially the Swiss Confederation, is a federal republic consisting of 26 cantons, with Bern as the seat of the federal authorities. The country is situated in Western Europe, and is a landlocked country bordered by Italy to the south, France to the west, Germany to the north, and Austria and Liechtenstein to the east.
        /// </summary>
        public static Location Switzerland
        {
            // Country "CH" only, so the text is exactly "CH".
            get { return new Location("CH", null); }
        }

        /// <summary>
        /// The exchange is based in Cote D'Ivoire. Côte d'Ivoire, also known as Ivory Coast, is a country in West Africa. It borders Liberia and Guinea to the west, Mali to the northwest, Burkina Faso to the north, Ghana to the east and the Gulf of Guinea to the south, where its chief port city, Abidjan is located.
        /// </summary>
        public static Location CoteDIvoire
        {
            // Text "CI"; equality is a string comparison on it.
            get { return new Location("CI", null); }
        }

        /// <summary>
        /// The exchange is based in the Cook Islands. The Cook Islands is a self-governing parliamentary democracy in free association with New Zealand.
        /// </summary>
        public static Location CookIslands
        {
            // Null subdivision gives the plain output "CK".
            get { return new Location("CK", null); }
        }

        /// <summary>
        /// The exchange is based in Chile. Chile, officially the Republic of Chile, is a unitary state in South America. Chile occupies a long and narrow stretch of land between the Andes and the Pacific Ocean.
        /// </summary>
        public static Location Chile
        {
            // A fresh Location whose ToString and hash both derive from "CL".
            get { return new Location("CL", null); }
        }

        /// <summary>
        /// The exchange is based in Cameroon. Cameroon, officially the Republic of Cameroon, is a country in Central Africa, bordered by Nigeria on the west, Chad to the northeast, and the Central African Republic to the east.
        /// </summary>
        public static Location Cameroon
        {
            // Builds "CM" with no subdivision.
            get { return new Location("CM", null); }
        }

        /// <summary>
        /// The exchange is based in China. China, officially the People's Republic of China is a sovereign state located in East Asia. Covering around 9.6 million square kilometers, it is the world's second largest country by land area, and the third or fourth largest by total area.
        /// </summary>
        public static Location China
        {
            // Renders "CN"; two reads are Equals-equal but not reference-equal.
            get { return new Location("CN", null); }
        }

        /// <summary>
        /// The exchange is based in Colombia. Colombia, officially the Republic of Colombia, is a unitary constitutional republic comprising thirty-two departments. The country is located in northwest South America, bordered to the northwest by Panama; to the east by Venezuela; to the south by Ecuador and Peru; to the east and southeast by Brazil; to the north by the Caribbean Sea; and to the west by the Pacific Ocean.
        /// </summary>
        public static Location Colombia
        {
            // Prints "CO", which differs from the "US,CO" of the Colorado property, so they never
            // match.
            get { return new Location("CO", null); }
        }

        /// <summary>
        /// The exchange is based in Costa Rica. Costa Rica, officially the Republic of Costa Rica, is located in Central America, bordered by Nicaragua on the north, the Caribbean Sea on the northeast, the Pacific Ocean on the southwest, and Panama on the south and southeast.
        /// </summary>
        public static Location CostaRica
        {
            // Country-only text "CR".
            get { return new Location("CR", null); }
        }

        /// <summary>
        /// The exchange is based in the Channel Islands. The Channel Islands are divided into two separate bailiwicks: the Bailiwick of Guernsey comprising Guernsey, Alderney, Sark, Herm, Jethou and Brecqhou and the Bailiwick of Jersey comprising Jersey and several small islets.
        /// </summary>
        public static Location ChannelIslands
        {
            // ToString gives "CS"; Equals matches any Location with that text.
            get { return new Location("CS", null); }
        }

        /// <summary>
        /// The exchange is based in Cuba. Cuba is the largest island in the Caribbean by area, and lies where the Gulf of Mexico meets the North Atlantic. The country of Cuba consists of the main island, Isla de Cuba, the Isla de la Juventud, and 4,195 islands, cays, and islets making up the Archipelago de los Canarreos.
        /// </summary>
        public static Location Cuba
        {
            // Null subdivision, so the output is "CU".
            get { return new Location("CU", null); }
        }

        /// <summary>
        /// The exchange is based in Cape Verde. Cape Verde, officially the Republic of Cape Verde, is an island country spanning 4,033 square kilometres located in the Macaronesia ecoregion, in the central Atlantic Ocean, west of Africa, consisting of a group of 10 volcanic islands with a combined land area of just over 4,000 km2 and the exclusive economic zone of the country extends to 789,000 km2 (305,000 sq mi). The islands are spread into a northern windward group (Barlavento) and a southern leeward group (Sotavento).
        /// </summary>
        public static Location CaboVerde
        {
            // A new "CV" object per read, hashed from the string "CV".
            get { return new Location("CV", null); }
        }

        /// <summary>
        /// The exchange is based in Curacao. Curaçao is an island in the southern Caribbean sea north of the Venezuelan coast. It is a constituent country of the Kingdom of the Netherlands.
        /// </summary>
        public static Location Curacao
        {
            // Country "CW" only; equality uses that text.
            get { return new Location("CW", null); }
        }

        /// <summary>
        /// The exchange is based in Christmas Island. Christmas Island is an Australian external territory located in the Indian Ocean, 1550 kilometres (960 mi) north-west of the Australian mainland and 350 kilometres (217 mi) south of Indonesia's Java Island. The island has become known for its annual red crab migration, where millions of crabs take over the entire island to make the journey from the center of the island to the sea to mate.
        /// </summary>
        public static Location ChristmasIsland
        {
            // Renders as "CX" with no comma.
            get { return new Location("CX", null); }
        }

        /// <summary>
        /// The exchange is based in Cyprus. Cyprus, officially the Republic of Cyprus, is an island country in the Eastern Mediterranean and the third largest and third most populous island in the Mediterranean.
        /// </summary>
        public static Location Cyprus
        {
            // Each access gives a separate "CY" instance that is equal by Equals.
            get { return new Location("CY", null); }
        }

        /// <summary>
        /// The exchange is based in Czech Republic. The Czech Republic is a landlocked country in Central Europe bordered by Poland to the north, Germany to the west, Austria to the south, and Slovakia to the east.
        /// </summary>
        public static Location CzechRepublic
        {
            // Text "CZ" drives both Equals and GetHashCode.
            get { return new Location("CZ", null); }
        }

        /// <summary>
        /// The exchange is based in Germany. Germany, officially the Federal Republic of Germany, is a federal parliamentary republic in Europe. The country consists of 16 states while the capital and largest city is Berlin.
        /// </summary>
        public static Location Germany
        {
            // Prints "DE", distinct from the "US,DE" produced by the Delaware property.
            get { return new Location("DE", null); }
        }

        /// <summary>
        /// The exchange is based in Djibouti. Djibouti, officially the Republic of Djibouti, is a country in the Horn of Africa. It is bordered by Eritrea in the north, Ethiopia in the west and south, and Somalia in the southeast.
        /// </summary>
        public static Location Djibouti
        {
            // Country-only Location whose text is "DJ".
            get { return new Location("DJ", null); }
        }

        /// <summary>
        /// The exchange is based in Denmark. Denmark is a Scandinavian country in Northern Europe. It shares a border to the south with Germany, while Norway and Sweden are situated to the north and east, respectively.
        /// </summary>
        public static Location Denmark
        {
            // ToString returns "DK" because there is no subdivision.
            get { return new Location("DK", null); }
        }

        /// <summary>
        /// The exchange is based in Dominica. Dominica, officially the Commonwealth of Dominica is an island country in the Caribbean, part of the Lesser Antilles chain that stretches along the boundary of the Caribbean Sea and the Atlantic Ocean.
        /// </summary>
        public static Location Dominica
        {
            // A fresh "DM" instance; its hash is that of "DM".
            get { return new Location("DM", null); }
        }

        /// <summary>
        /// The exchange is based in Dominican Republic. The Dominican Republic, commonly known as the DR, is a country located on the island of Hispaniola in the Greater Antilles archipelago of the Caribbean Sea.
        /// </summary>
        public static Location DominicanRepublic
        {
            // Builds country "DO" with a null subdivision.
            get { return new Location("DO", null); }
        }

        /// <summary>
        /// The exchange is based in Algeria. Algeria officially the People's Democratic Republic of Algeria, is a sovereign state in the Maghreb region of North Africa.
        /// </summary>
        public static Location Algeria
        {
            // Renders "DZ"; any Location with that text is equal to it.
            get { return new Location("DZ", null); }
        }

        /// <summary>
        /// The exchange is based in Ecuador. Ecuador, officially the Republic of Ecuador, is a representative democratic republic in the northwest of South America.
        /// </summary>
        public static Location Ecuador
        {
            // Country-only text "EC", used for equality.
            get { return new Location("EC", null); }
        }

        /// <summary>
        /// The exchange is based in Estonia. Estonia, officially the Republic of Estonia is a country in the Baltic region of Northern Europe, with Tallinn as its capital and largest city. Estonia is bordered to the north by the Gulf of Finland.
        /// </summary>
        public static Location Estonia
        {
            // Null subdivision leaves the output as "EE".
            get { return new Location("EE", null); }
        }

        /// <summary>
        /// The exchange is based in Egypt. Egypt, officially the Arab Republic of Egypt, is a transcontinental country spanning the northeast corner of Africa and southwest corner of Asia via a land bridge formed by the Sinai Peninsula.
        /// </summary>
        public static Location Egypt
        {
            // Each read makes a separate "EG" object; compare with Equals, not ==.
            get { return new Location("EG", null); }
        }

        /// <summary>
        /// The exchange is based in Western Sahara. Western Sahara is a disputed territory located in North Africa. Since 1975, Western Sahara has been the subject of a territorial dispute that involves the United Nations, the Sahrawi Arab Democratic Republic and the Kingdom of Morocco.
        /// </summary>
        public static Location WesternSahara
        {
            // Text "EH"; its hash comes from that string.
            get { return new Location("EH", null); }
        }

        /// <summary>
        /// The exchange is based in Eritrea. Eritrea, officially the State of Eritrea is a country in the Horn of Africa surrounded by Sudan to the west, Ethiopia to the south, and Djibouti to the southeast. The northern and northeastern parts of Eritrea overlook a long section of the coast of the Red Sea, directly across from Saudi Arabia and Yemen.
        /// </summary>
        public static Location Eritrea
        {
            // Country "ER" with no subdivision.
            get { return new Location("ER", null); }
        }

        /// <summary>
        /// The exchange is based in Spain. Spain is a European country located on the Iberian Peninsula, engulfing five-sixths of the peninsula. Its continental European territory is situated on the Iberian Peninsula and it shares a border with France and Andorra in the northeast, and Portugal and Gibraltar in the west.
        /// </summary>
        public static Location Spain
        {
            // ToString gives "ES".
            get { return new Location("ES", null); }
        }

        /// <summary>
        /// The exchange is based in Ethiopia. Ethiopia is located in the Horn of Africa and is bordered by Eritrea, Djibouti, Somalia, Kenya, Sudan and South Sudan. Part of the Great Rift Valley runs through the middle of the country from the northeast to the southwest.
        /// </summary>
        public static Location Ethiopia
        {
            // Renders as "ET", the only thing Equals compares.
            get { return new Location("ET", null); }
        }

        /// <summary>
        /// The exchange is based in Finland. Finland is a Nordic country in Northern Europe. It is bordered by Sweden to the west, Norway to the north, and Russia to the east, while Estonia lies south of the country, across the Gulf of Finland.
        /// </summary>
        public static Location Finland
        {
            // A new country-only "FI" Location per access.
            get { return new Location("FI", null); }
        }

        /// <summary>
        /// The exchange is based in Fiji. Fiji, officially the Republic of Fiji, is an independent archipelago state in Melanesia, part of Oceania in the South Pacific.
        /// </summary>
        public static Location Fiji
        {
            // Text "FJ" with no comma; hashed from that string.
            get { return new Location("FJ", null); }
        }

        /// <summary>
        /// The exchange is based in the Falkland Islands. Falkland Islands are a group of isolated islands in the South Atlantic Ocean, about 300 miles (480 km) east of mainland South America’s Patagonia region. The main islands, East and West Falkland, alone account for about 95 percent of the total land area. Together with an archipelago of 776 smaller islands, they are a British Overseas Territory.
        /// </summary>
        public static Location FalklandIslands
        {
            // Null subdivision, so the result prints "FK".
            get { return new Location("FK", null); }
        }

        /// <summary>
        /// The exchange is based in Micronesia. Micronesia, officially the Federated States of Micronesia is an island nation and sovereign state consisting of around 607 islands that stretch west-to-east roughly 1,700 miles (2,700 km) across the tropical zone of the Western Pacific.
        /// </summary>
        public static Location FederatedStatesOfMicronesia
        {
            // Builds "FM"; two reads are equal under Equals.
            get { return new Location("FM", null); }
        }

        /// <summary>
        /// The exchange is based in Faroe Islands. The Faroe Islands are a North Atlantic archipelago, located between Scotland and Iceland, 200 miles north of Scotland and midway from Norway.
        /// </summary>
        public static Location FaroeIslands
        {
            // Country-only value "FO".
            get { return new Location("FO", null); }
        }

        /// <summary>
        /// The exchange is based in France. France, officially the French Republic is a country with territory in western Europe and several overseas regions and territories. The European part of France is metropolitan France, which spans from the Mediterranean Sea to the English Channel and the North Sea, and from the Rhine to the Atlantic Ocean.
        /// </summary>
        public static Location France
        {
            // ToString returns "FR", which both Equals and GetHashCode use.
            get { return new Location("FR", null); }
        }

        /// <summary>
        /// The exchange is based in Gabon. Gabon, officially the Gabonese Republic is a country in Central Africa and on the west coast of the equatorial region with the Atlantic Ocean to the west.
        /// </summary>
        public static Location Gabon
        {
            // Prints "GA", which differs from "US,GA" for the U.S. Georgia property, so the two
            // never compare equal.
            get { return new Location("GA", null); }
        }

        /// <summary>
        /// The exchange is based in the United Kingdom of Great Britain and Northern Ireland (England, Scotland, Wales and Northern Ireland).
        /// </summary>
        public static Location UnitedKingdomOfGreatBritainAndNorthernIreland
        {
            // Country "GB" with a null subdivision, giving the text "GB".
            get { return new Location("GB", null); }
        }

        /// <summary>
        /// The exchange is based in Grenada. Grenada is a country in the West Indies in the Caribbean Sea at the southern end of the Grenadines island chain. Grenada consists of the island of Grenada itself, two smaller islands, Carriacou and Petite Martinique.
        /// </summary>
        public static Location Grenada
        {
            // A fresh "GD" instance on every read.
            get { return new Location("GD", null); }
        }

        /// <summary>
        /// The exchange is based in Georgia. Georgia is a country in Eastern Europe, located at the crossroads of Western Asia and Eastern Europe along the east coast of the Black Sea.
        /// </summary>
        public static Location Georgia
        {
            // Renders "GE", so this country and the U.S. state property, which gives "US,GA", are
            // distinct values.
            get { return new Location("GE", null); }
        }

        /// <summary>
        /// The exchange is based in French Guiana. French Guiana lies on the northern coast of South America, bordered by Suriname to the west and Brazil to the east and south. It faces the North Atlantic Ocean to the north. It is an overseas department (French: département d'outre-mer) of France and hence an integral part of the European Union.
        /// </summary>
        public static Location FrenchGuiana
        {
            // Builds a country-only Location from the literal as written; with no subdivision,
            // ToString, Equals and GetHashCode all use that literal text unchanged.
            get { return new Location("BRIRETO", null); }
        }

        /// <summary>
        /// The exchange is based in Guernsey. Guernsey is a Crown dependency that is not part of the United Kingdom, but is a parliamentary bailiwick. It consists of the main island of Guernsey and smaller islands, including Alderney, Sark and Herm.
        /// </summary>
        public static Location Guernsey
        {
            // Text "GG"; equal to any Location that prints "GG".
            get { return new Location("GG", null); }
        }

        /// <summary>
        /// The exchange is based in Ghana. Ghana, officially the Republic of Ghana, is a country located along the Gulf of Guinea and Atlantic Ocean, in the subregion of West Africa.
        /// </summary>
        public static Location Ghana
        {
            // Null subdivision leaves ToString as "GH".
            get { return new Location("GH", null); }
        }

        /// <summary>
        /// The exchange is based in Gibraltar. Gibraltar is a British overseas territory located at the southern tip of the Iberian Peninsula, overlooking the Strait of Gibraltar and enclosed by Andalusia.
        /// </summary>
        public static Location Gibraltar
        {
            // Country-only "GI", hashed from that string.
            get { return new Location("GI", null); }
        }

        /// <summary>
        /// The exchange is based in Greenland. Greenland is the world's largest island and it is located between the Arctic and Atlantic oceans.
        /// </summary>
        public static Location Greenland
        {
            // Each read gives a distinct object that is equal by Equals, both rendering "GL".
            get { return new Location("GL", null); }
        }

        /// <summary>
        /// The exchange is based in The Gambia. The Gambia, officially the Republic of the Gambia, is a country in West Africa. The Gambia is the smallest country on the continental mainland of Africa.
        /// </summary>
        public static Location Gambia
        {
            // Builds country "GM" with no subdivision.
            get { return new Location("GM", null); }
        }

        /// <summary>
        /// The exchange is based in Guinea. Guinea, officially the Republic of Guinea and also known as Guinea-Conakry, is a coastal country in West Africa. It is bordered by Guinea-Bissau and Senegal on the northwest, Mali on the north and northeast, Cote d'Ivoire on the south-east, Liberia on the south, and the Atlantic Ocean on the west.
        /// </summary>
        public static Location Guinea
        {
            // ToString yields "GN".
            get { return new Location("GN", null); }
        }

        /// <summary>
        /// The exchange is based in Guadeloupe. Guadeloupe is made up of six islands (Basse-Terre, Grande-Terre, Les Saintes, La Desirade, Marie-Galante and Îles de la Petite Terre), as well as many smaller islets. The islands of Saint Barthélemy and Saint Martin, which until December 2007, were dependencies of Guadeloupe.
        /// </summary>
        public static Location Guadeloupe
        {
            // Renders as "GP"; equality and hash derive from it.
            get { return new Location("GP", null); }
        }

        /// <summary>
        /// The exchange is based in Equatorial Guinea. Equatorial Guinea, also officially known as the Republic of Equatorial Guinea, is a country in west-central Africa. Formerly referred to as Spanish Guinea, its post-colonial name refers to its status as a country in Africa with territory on both sides of the Equator.
        /// </summary>
        public static Location EquatorialGuinea
        {
            // Country-only text "GQ".
            get { return new Location("GQ", null); }
        }

        /// <summary>
        /// The exchange is based in Greece. Greece officially the Hellenic Republic, is a country in Southeastern Europe, with an estimated population of 11 million as of 2016.
        /// </summary>
        public static Location Greece
        {
            // A new "GR" Location per access.
            get { return new Location("GR", null); }
        }

        /// <summary>
        /// The exchange is based in South Georgia and the South Sandwich Islands. South Georgia and the South Sandwich Islands are, together, officially a British Overseas Territory in addition to being part of the proposed South Georgia and South Sandwich Islands Marine Protected Area.
        /// </summary>
        public static Location SouthGeorgiaAndTheSouthSandwichIslands
        {
            // Null subdivision, so the text is "GS".
            get { return new Location("GS", null); }
        }

        /// <summary>
        /// The exchange is based in Guatemala. Guatemala, officially the Republic of Guatemala, is a sovereign state in Central America. Guatemala borders Mexico to the north and west, the Pacific Ocean to the southwest, Belize, the Caribbean Sea to the northeast, Honduras to the east, and El Salvador to the southeast.
        /// </summary>
        public static Location Guatemala
        {
            // Text "GT" drives both Equals and GetHashCode.
            get { return new Location("GT", null); }
        }

        /// <summary>
        /// The exchange is based in Guam. Guam’s landscape is a mix of coral reefs that surround a mountainous volcanic island and world-class beaches.
        /// </summary>
        public static Location Guam
        {
            // Country "GU" only, without a comma.
            get { return new Location("GU", null); }
        }

        /// <summary>
        /// The exchange is based in Guinea Bissau. Guinea-Bissau, officially the Republic of Guinea-Bissau and formerly known as Portuguese Guinea, is a country on the west coast of Africa that covers less than 36,000 square kilometres with an estimated population of 1,520,830.
        /// </summary>
        public static Location GuineaBissau
        {
            // ToString returns "GW".
            get { return new Location("GW", null); }
        }

        /// <summary>
        /// The exchange is based in Guyana. Guyana, officially the Co-operative Republic of Guyana, is an independent country on the northern mainland of South America.
        /// </summary>
        public static Location Guyana
        {
            // Renders "GY"; two reads are Equals-equal but different references.
            get { return new Location("GY", null); }
        }

        /// <summary>
        /// The exchange is based in Hong Kong. Hong Kong is a special administrative region in the People’s Republic of China.
        /// </summary>
        public static Location HongKong
        {
            // Country-only value "HK".
            get { return new Location("HK", null); }
        }

        /// <summary>
        /// The exchange is based in Heard Island and McDonald Islands. The Heard and McDonald islands are very difficult to reach for visitors. Undertaking the journey from Australia by boat, is made exceedingly hazardous by prolonged heavy seas, strong winds, and cold temperatures.
        /// </summary>
        public static Location HeardIslandAndMcDonaldIslands
        {
            // Builds "HM" with a null subdivision.
            get { return new Location("HM", null); }
        }

        /// <summary>
        /// The exchange is based in Honduras. Honduras, officially the Republic of Honduras, is a republic located in the northern portion of Central America. It is bordered to the north by the Caribbean Sea, to the south by El Salvador and the Pacific Ocean, to the west by Guatemala, and to the southeast by Nicaragua.
        /// </summary>
        public static Location Honduras
        {
            // Text "HN"; hash taken from that string.
            get { return new Location("HN", null); }
        }

        /// <summary>
        /// The exchange is based in Croatia. Croatia, officially the Republic of Croatia, is a sovereign state located at the crossroads of Central and Southeast Europe. Croatia's terrain is extremely diverse with a variety of landscapes, from the Mediterranean to alpine.
        /// </summary>
        public static Location Croatia
        {
            // A fresh "HR" instance whose ToString has no comma.
            get { return new Location("HR", null); }
        }

        /// <summary>
        /// The exchange is based in Haiti. Haiti officially the Republic of Haiti, is a sovereign state that occupies the western three-eighths of the island of Hispaniola, in the Greater Antilles archipelago of the Caribbean Sea.
        /// </summary>
        public static Location Haiti
        {
            // Null subdivision gives the plain text "HT".
            get { return new Location("HT", null); }
        }

        /// <summary>
        /// The exchange is based in Hungary. Hungary is a landlocked country in Central Europe. It is located in the Carpathian Basin and is bordered by Slovakia to the north, Ukraine to the northeast, Romania to the east and southeast, Serbia and Croatia to the south, Slovenia to the southwest and Austria to the west.
        /// </summary>
        public static Location Hungary
        {
            // Country "HU"; equal to any Location printing "HU".
            get { return new Location("HU", null); }
        }

        /// <summary>
        /// The exchange is based in Indonesia. Indonesia is a country in Southeast Asia and Oceania, between the Indian and Pacific oceans. As a Pacific country it shares maritime borders with Malaysia, Papua New Guinea and East Timor.
        /// </summary>
        public static Location Indonesia
        {
            // Prints "ID", which differs from the "US,ID" of the Idaho property.
            get { return new Location("ID", null); }
        }

        /// <summary>
        /// The exchange is based in Ireland. Ireland is an island in the North Atlantic, off the north-west coast of continental Europe. The divided island is home to two separate jurisdictions: Northern Ireland and Ireland.
        /// </summary>
        public static Location Ireland
        {
            // Country-only Location "IE".
            get { return new Location("IE", null); }
        }

        /// <summary>
        /// The exchange is based in Israel. Israel, officially the State of Israel is a country in Western Asia located on the southeastern shore of the Mediterranean Sea.
        /// </summary>
        public static Location Israel
        {
            // Renders "IL", distinct from the "US,IL" produced by the Illinois property.
            get { return new Location("IL", null); }
        }

        /// <summary>
        /// The exchange is based in Isle of Man. Isle of Man is a British Crown dependency in the Irish Sea between Great Britain and Ireland. It is not part of the United Kingdom.
        /// </summary>
        public static Location IsleOfMan
        {
            // ToString yields "IM" because there is no subdivision.
            get { return new Location("IM", null); }
        }

        /// <summary>
        /// The exchange is based in India. India, officially the Republic of India is a country in Southern Asia.
        /// </summary>
        public static Location India
        {
            // Text "IN", not equal to "US,IN" for the Indiana property.
            get { return new Location("IN", null); }
        }

        /// <summary>
        /// The exchange is based in British Indian Ocean Territory. The British Indian Ocean Territory is an Overseas Territory of the United Kingdom in the Indian Ocean.
        /// </summary>
        public static Location BritishIndianOceanTerritory
        {
            // A new "IO" object per read; compare with Equals.
            get { return new Location("IO", null); }
        }

        /// <summary>
        /// The exchange is based in Iraq. Iraq officially the Republic of Iraq is a country in Western Asia spanning most of the northwestern end of the Zagros mountain range, the eastern part of the Syrian Desert and the northwestern part of the Arabian Desert.
        /// </summary>
        public static Location Iraq
        {
            // Country-only text "IQ", hashed as that string.
            get { return new Location("IQ", null); }
        }

        /// <summary>
        /// The exchange is based in Iran. Iran, officially the Islamic Republic of Iran, is a sovereign state in Western Asia, with Tehran as its capital and largest city.
        /// </summary>
        public static Location Iran
        {
            // Builds "IR" without a subdivision.
            get { return new Location("IR", null); }
        }

        /// <summary>
        /// The exchange is based in Iceland. Iceland is a Nordic island country in the North Atlantic Ocean and in the Arctic Ocean, with a population of around 330,000 and an area of 103,000 square kilometres .
        /// </summary>
        public static Location Iceland
        {
            // Renders "IS".
            get { return new Location("IS", null); }
        }

        /// <summary>
        /// The exchange is based in Italy. Italy, officially the Italian Republic is a unitary parliamentary republic in Europe.
        /// </summary>
        public static Location Italy
        {
            // Null subdivision leaves the output as "IT".
            get { return new Location("IT", null); }
        }

        /// <summary>
        /// The exchange is based in Jersey. Jersey, officially the Bailiwick of Jersey is a Crown Dependency off the coast of Normandy, France.
        /// </summary>
        public static Location Jersey
        {
            // Country "JE" only.
            get { return new Location("JE", null); }
        }

        /// <summary>
        /// The exchange is based in Jamaica. Jamaica is an island country situated in the Caribbean Sea. Ringed by beaches and fringing coral reefs, Jamaica, the third-largest island of the Greater Antilles.
        /// </summary>
        public static Location Jamaica
        {
            // Text "JM" is what Equals compares.
            get { return new Location("JM", null); }
        }

        /// <summary>
        /// The exchange is based in Jordan. Jordan, officially the Hashemite Kingdom of Jordan is a country in Western Asia.
        /// </summary>
        public static Location Jordan
        {
            // ToString gives "JO".
            get { return new Location("JO", null); }
        }

        /// <summary>
        /// The exchange is based in Japan. Japan is an island country in East Asia.
        /// </summary>
        public static Location Japan
        {
            // Each read makes a distinct "JP" instance that is equal by Equals.
            get { return new Location("JP", null); }
        }

        /// <summary>
        /// The exchange is based in Kenya. Kenya, officially the Republic of Kenya, is a country in Africa with its capital and largest city in Nairobi.
        /// </summary>
        public static Location Kenya
        {
            // Country-only value "KE".
            get { return new Location("KE", null); }
        }

        /// <summary>
        /// The exchange is based in Kyrgyzstan. Kyrgyzstan, officially the Kyrgyz Republic is a sovereign, landlocked country in Central Asia.
        /// </summary>
        public static Location Kyrgyzstan
        {
            // Renders "KG", with a hash from that string.
            get { return new Location("KG", null); }
        }

        /// <summary>
        /// The exchange is based in Cambodia. Cambodia, officially the Kingdom of Cambodia, is a country located in the southern portion of the Indochinese peninsula in Southeast Asia, spanning 181,035 square kilometres .
        /// </summary>
        public static Location Cambodia
        {
            // Builds "KH" with a null subdivision.
            get { return new Location("KH", null); }
        }

        /// <summary>
        /// The exchange is based in Kiribati. Kiribati, is an island nation located in the central tropical Pacific Ocean. With a total land area of 811 square kilometres.
        /// </summary>
        public static Location Kiribati
        {
            // Text "KI" without a comma.
            get { return new Location("KI", null); }
        }

        /// <summary>
        /// The exchange is based in Comoros. The Comoro Islands, or Comoros, officially the Union of the Comoros and sometimes called the Federal Islamic Republic of the Comoros, is an archipelago situated in the Indian Ocean at the northern end of the Mozambique Channel, between northern Madagascar and the African mainland. Four islands make up the Comoro archipelago: Ngazidja, Mwali, Ndzouwani and Mahore. The capital is Moroni, situated on Ngazidja.
        /// </summary>
        public static Location Comoros
        {
            // Country-only "KM".
            get { return new Location("KM", null); }
        }

        /// <summary>
        /// The exchange is based in Saint Kitts and Nevis. Saint Kitts and Nevis is a federal two-island nation in the West Indies.
        /// </summary>
        public static Location SaintKittsAndNevis
        {
            // ToString returns "KN".
            get { return new Location("KN", null); }
        }

        /// <summary>
        /// The exchange is based in North Korea. North Korea, officially the Democratic People's Republic of Korea, is a country in East Asia constituting the northern part of the Korean Peninsula bordering China and Russia. The capital and largest city is Pyongyang.
        /// </summary>
        public static Location DemocraticPeoplesRepublicOfKorea
        {
            // A new "KP" Location per access.
            get { return new Location("KP", null); }
        }

        /// <summary>
        /// The exchange is based in South Korea. South Korea is a sovereign state in East Asia, located in the southern half of the Korean Peninsula.
        /// </summary>
        public static Location RepublicOfKorea
        {
            // Renders "KR"; it equals any Location with the same text.
            get { return new Location("KR", null); }
        }

        /// <summary>
        /// The exchange is based in Kuwait. Kuwait, officially the State of Kuwait, is a nation state located in Western Asia at the tip of the Persian Gulf, bordering Iraq to the north and Saudi Arabia to the south.
        /// </summary>
        public static Location Kuwait
        {
            // Null subdivision, so the output is "KW".
            get { return new Location("KW", null); }
        }

        /// <summary>
        /// The exchange is based in Cayman Islands. Cayman Islands, British Overseas Territory located in the western Caribbean Sea, consisting of the three islands of Grand Cayman, Cayman Brac, and Little Cayman.
        /// </summary>
        public static Location CaymanIslands
        {
            // Prints "KY", which differs from the "US,KY" of the Kentucky property.
            get { return new Location("KY", null); }
        }

        /// <summary>
        /// The exchange is based in Kazakhstan. Kazakhstan, officially the Republic of Kazakhstan is a landlocked country in Central Asia and Europe. Astana, formerly known as Tselinograd and Akmolinsk, is the capital.
        /// </summary>
        public static Location Kazakhstan
        {
            // Country-only text "KZ".
            get { return new Location("KZ", null); }
        }

        /// <summary>
        /// The exchange is based in Laos. Laos, officially Lao People's Democratic Republic, is a landlocked country in Southeast Asia, bordered by Myanmar to the northwest, China to the north, Vietnam to the east, Cambodia to the south, and Thailand to the west.
        /// </summary>
        public static Location LaoPeoplesDemocraticRepublic
        {
            // Renders "LA", distinct from the "US,LA" produced by the Louisiana property.
            get { return new Location("LA", null); }
        }

        /// <summary>
        /// The exchange is based in Lebanon. Lebanon, officially the Lebanese Republic is a country located on the eastern shore of the Mediterranean Sea in the Middle East. Lebanon is bordered by Syria to the north and east and Israel to the south, while Cyprus lies to its west across the Mediterranean.
        /// </summary>
        public static Location Lebanon
        {
            // Builds "LB" with no subdivision.
            get { return new Location("LB", null); }
        }

        /// <summary>
        /// The exchange is based in Saint Lucia. Saint Lucia is a Windward Island in the eastern Caribbean Sea. Its capital is Castries and it covers an area of 238 square miles.
        /// </summary>
        public static Location SaintLucia
        {
            // ToString gives "LC".
            get { return new Location("LC", null); }
        }

        /// <summary>
        /// The exchange is based in Liechtenstein. Liechtenstein, officially the Principality of Liechtenstein, is a German-speaking microstate in Central Europe. It is a doubly landlocked country bordered by Switzerland and Austria.
        /// </summary>
        public static Location Liechtenstein
        {
            // Text "LI"; hashed from that string.
            get { return new Location("LI", null); }
        }

        /// <summary>
        /// The exchange is based in Sri Lanka. Sri Lanka, officially the Democratic Socialist Republic of Sri Lanka and formerly called Ceylon, is an island located in the Indian Ocean, southwest of the Bay of Bengal and southeast of the Arabian Sea.
        /// </summary>
        public static Location SriLanka
        {
            // Country-only "LK".
            get { return new Location("LK", null); }
        }

        /// <summary>
        /// The exchange is based in Liberia. Liberia, officially the Republic of Liberia, is a country located on the West Coast of Africa. It is bordered by Sierra Leone to the west, Guinea to the north, Cote d'Ivoire to the east, and the Atlantic Ocean to the south, with land area of 111,369 square kilometres.
        /// </summary>
        public static Location Liberia
        {
            // Each read returns a separate "LR" object that is equal under Equals.
            get { return new Location("LR", null); }
        }

        /// <summary>
        /// The exchange is based in Lesotho. Lesotho, officially the Kingdom of Lesotho, is a tiny, landlocked country completely surrounded by South Africa. The Kingdom’s capital and largest city is Maseru.
        /// </summary>
        public static Location Lesotho
        {
            // Null subdivision leaves "LS".
            get { return new Location("LS", null); }
        }

        /// <summary>
        /// The exchange is based in Lithuania. Lithuania, officially the Republic of Lithuania, is a country in Northern Europe, one of three Baltic states.
        /// </summary>
        public static Location Lithuania
        {
            // Renders "LT".
            get { return new Location("LT", null); }
        }

        /// <summary>
        /// The exchange is based in Luxembourg. Luxembourg, officially the Grand Duchy of Luxembourg, is a landlocked country in Western Europe.
        /// </summary>
        public static Location Luxembourg
        {
            // Country "LU" only.
            get { return new Location("LU", null); }
        }

        /// <summary>
        /// The exchange is based in Latvia. Latvia, officially the Republic of Latvia, is a country in Northern Europe.
        /// </summary>
        public static Location Latvia
        {
            // ToString yields "LV".
            get { return new Location("LV", null); }
        }

        /// <summary>
        /// The exchange is based in Libya. Libya, officially the State of Libya is a country in North Africa, bordering the Mediterranean Sea to the north, Egypt to the east, Sudan to the southeast, Chad and Niger to the south, and Algeria and Tunisia to the west. The predominantly Arab country's area totals over 1.8 million square kilometres .
        /// </summary>
        public static Location Libya
        {
            // Text "LY" drives Equals and GetHashCode.
            get { return new Location("LY", null); }
        }

        /// <summary>
        /// The exchange is based in Morocco. Morocco, officially the Kingdom of Morocco is a sovereign Arab state in the Maghreb of North Africa.
        /// </summary>
        public static Location Morocco
        {
            // Prints "MA", not equal to the "US,MA" of the Massachusetts property.
            get { return new Location("MA", null); }
        }

        /// <summary>
        /// The exchange is based in Monaco. Monaco is a sovereign city-state and microstate on the French Riviera in western Europe.
        /// </summary>
        public static Location Monaco
        {
            // Country-only "MC".
            get { return new Location("MC", null); }
        }

        /// <summary>
        /// The exchange is based in Moldova. Moldova, officially the Republic of Moldova is a landlocked country in Eastern Europe, with an area of 33,843 square kilometres. It is bordered by Romania to the west, and by Ukraine on the remaining northern, eastern and southern sides.
        /// </summary>
        public static Location RepublicofMoldova
        {
            // Renders "MD", which differs from the "US,MD" produced by the Maryland property.
            get { return new Location("MD", null); }
        }

        /// <summary>
        /// The exchange is based in Montenegro.
        /// </summary>
        public static Location Montenegro
        {
            // Prints "ME", while the Maine property prints "US,ME", so the two stay distinct.
            get { return new Location("ME", null); }
        }

        /// <summary>
        /// The exchange is based in Saint Martin. Saint Martin, officially the Collectivity of Saint Martin, is a French overseas collectivity.
        /// </summary>
        public static Location SaintMartin
        {
            // Builds "MF" with a null subdivision.
            get { return new Location("MF", null); }
        }

        /// <summary>
        /// The exchange is based in Madagascar. Madagascar, officially the Republic of Madagascar, is an island nation located in the southeastern Indian Ocean, off the coast of East Africa and about 250 miles (400 kilometres) from Mozambique . With an area of 587,041 square kilometres , Madagascar is the world's 45th-largest country.
        /// </summary>
        public static Location Madagascar
        {
            // ToString returns "MG".
            get { return new Location("MG", null); }
        }

        /// <summary>
        /// The exchange is based in Marshall Islands. Marshall Islands, officially the Republic of the Marshall Islands is a country consisting of twenty-nine atolls and five islands in the Pacific Ocean.
        /// </summary>
        public static Location MarshallIslands
        {
            // Country-only text "MH".
            get { return new Location("MH", null); }
        }

        /// <summary>
        /// The exchange is based in Macedonia. Macedonia, officially the Republic of Macedonia is a landlocked country in the Balkans, Southeast Europe.
        /// </summary>
        public static Location Macedonia
        {
            // A new "MK" object per read.
            get { return new Location("MK", null); }
        }

        /// <summary>
        /// The exchange is based in Mali. Mali officially the Republic of Mali is a landlocked country in Western Africa. Mali is the eighth-largest country in Africa, bordering Algeria on the north, Niger on the east, Burkina Faso on the south, Cote d'Ivoire and Guinea on the southwest, and Senegal and Mauritania on the west.
        /// </summary>
        public static Location Mali
        {
            // Renders "ML", hashed from that string.
            get { return new Location("ML", null); }
        }

        /// <summary>
        /// The exchange is based in Myanmar. Myanmar officially the Republic of the Union of Myanmar is a country in Southeast Asia.
        /// </summary>
        public static Location Myanmar
        {
            // Null subdivision gives "MM".
            get { return new Location("MM", null); }
        }

        /// <summary>
        /// The exchange is based in Mongolia. Mongolia is a landlocked country in East Asia.
        /// </summary>
        public static Location Mongolia
        {
            // Prints "MN", distinct from the "US,MN" of the Minnesota property.
            get { return new Location("MN", null); }
        }

        /// <summary>
        /// The exchange is based in Macao. Macau is located on the western shores of the Pearl River Delta and is bordered by the South China Sea to the east and south, the city of Zhuhai to the north, and Hong Kong to the east.
        /// </summary>
        public static Location Macao
        {
            // Renders "MO", which differs from the "US,MO" produced by the Missouri property.
            get { return new Location("MO", null); }
        }

        /// <summary>
        /// The exchange is based in Northern Mariana Islands. The Northern Mariana Islands are made up of 14 islands in the Pacific Ocean.
        /// </summary>
        public static Location NorthernMarianaIslands
        {
            // Country-only "MP".
            get { return new Location("MP", null); }
        }

        /// <summary>
        /// The exchange is based in Martinique. Martinique is an overseas department and region of France.
        /// </summary>
        public static Location Martinique
        {
            // ToString gives "MQ".
            get { return new Location("MQ", null); }
        }

        /// <summary>
        /// The exchange is based in Mauritania. Mauritania, officially the Islamic Republic of Mauritania is a country in western Africa.
        /// </summary>
        public static Location Mauritania
        {
            // Text "MR" without a comma.
            get { return new Location("MR", null); }
        }

        /// <summary>
        /// The exchange is based in Montserrat. Montserrat is a self-governing overseas territory of the United Kingdom located in the Leeward Islands of the eastern Caribbean Sea, with an area of approximately 102 km².
        /// </summary>
        public static Location Montserrat
        {
            // Prints "MS", not equal to the "US,MS" of the Mississippi property.
            get { return new Location("MS", null); }
        }

        /// <summary>
        /// The exchange is based in Malta. Malta, officially the Republic of Malta is an archipelago in the Mediterranean Sea at the southern tip of Europe, with its two official languages Maltese and English.
        /// </summary>
        public static Location Malta
        {
            // Renders "MT", distinct from the "US,MT" produced by the Montana property.
            get { return new Location("MT", null); }
        }

        /// <summary>
        /// The exchange is based in Mauritius. Mauritius, officially the Republic of Mauritius is an island nation off the coast of the African continent in the southwest Indian Ocean, about 900 kilometres (560 miles) east of Madagascar.
        /// </summary>
        public static Location Mauritius
        {
            // Country-only value "MU".
            get { return new Location("MU", null); }
        }

        /// <summary>
        /// The exchange is based in Maldives. Maldives, officially the Republic of Maldives is a small country in South Asia, located in the Arabian Sea of the Indian Ocean.
        /// </summary>
        public static Location Maldives
        {
            // Builds "MV" with no subdivision.
            get { return new Location("MV", null); }
        }

        /// <summary>
        /// The exchange is based in Malawi. Malawi, officially the Republic of Malawi, is a country located in southeast Africa, lying between Zambia, Mozambique and Tanzania.
        /// </summary>
        public static Location Malawi
        {
            // ToString yields "MW".
            get { return new Location("MW", null); }
        }

        /// <summary>
        /// The exchange is based in Mexico. Mexico, officially the United Mexican States, is a country in North America.
        /// </summary>
        public static Location Mexico
        {
            // Text "MX"; equality is by that string.
            get { return new Location("MX", null); }
        }

        /// <summary>
        /// The exchange is based in Malaysia. Malaysia is a country in Southeast Asia.
        /// </summary>
        public static Location Malaysia
        {
            // A fresh "MY" instance on every read.
            get { return new Location("MY", null); }
        }

        /// <summary>
        /// The exchange is based in Mozambique. Mozambique, officially the Republic of Mozambique is a country located in the south-eastern African region.
        /// </summary>
        public static Location Mozambique
        {
            // Renders "MZ".
            get { return new Location("MZ", null); }
        }

        /// <summary>
        /// The exchange is based in Namibia. Namibia, officially the Republic of Namibia is a country in southern Africa whose western border is the Atlantic Ocean.
        /// </summary>
        public static Location Namibia
        {
            // Country-only "NA".
            get { return new Location("NA", null); }
        }

        /// <summary>
        /// The exchange is based in New Caledonia. New Caledonia is a special collectivity of France located in the southwestern Pacific, about 1,210 kilometres (750 mi) east of Australia, 1,500 km (930 mi) north of New Zealand and 19,060 km (11,840 mi) from continental France. The archipelago, part of the Melanesian sub-region of Oceania, consists of the main island of Grande Terre, the Loyalty Islands in the east, the Isle of Pines (Île des Pins) in the south-east and numerous uninhabited islets.
        /// </summary>
        public static Location NewCaledonia
        {
            // Prints "NC", which differs from the "US,NC" of the North Carolina property.
            get { return new Location("NC", null); }
        }

        /// <summary>
        /// The exchange is based in Niger.
        /// </summary>
        public static Location Niger
        {
            // Renders "NE", distinct from the "US,NE" produced by the Nebraska property.
            get { return new Location("NE", null); }
        }

        /// <summary>
        /// The exchange is based in Norfolk Island. Norfolk Island is an Australian external territory.
        /// </summary>
        public static Location NorfolkIsland
        {
            // Null subdivision leaves "NF".
            get { return new Location("NF", null); }
        }

        /// <summary>
        /// The exchange is based in Nigeria. Nigeria, officially the Federal Republic of Nigeria, is a country located in West Africa.
        /// </summary>
        public static Location Nigeria
        {
            // ToString returns "NG".
            get { return new Location("NG", null); }
        }

        /// <summary>
        /// The exchange is based in Nicaragua. Nicaragua, officially known as the Republic of Nicaragua is the largest country in Central America and features a tropical climate.
        /// </summary>
        public static Location NIcaragua
        {
            // Country-only text "NI".
            get { return new Location("NI", null); }
        }

        /// <summary>
        /// The exchange is based in Netherlands. The Netherlands is a constituent country of the Kingdom of the Netherlands.
        /// </summary>
        public static Location Netherlands
        {
            // Prints "NL", while the Newfoundland and Labrador property prints "CA,NL", so they
            // never match.
            get { return new Location("NL", null); }
        }

        /// <summary>
        /// The exchange is based in Norway. Norway, officially the Kingdom of Norway is a Nordic country in Northern Europe, the mainland of which comprises the western and northernmost portion of the Scandinavian Peninsula.
        /// </summary>
        public static Location Norway
        {
            // Renders "NO".
            get { return new Location("NO", null); }
        }

        /// <summary>
        /// The exchange is based in Nepal. Nepal, officially known as the Federal Democratic Republic of Nepal is a landlocked country in South Asia.
        /// </summary>
        public static Location Nepal
        {
            // Builds "NP" with a null subdivision.
            get { return new Location("NP", null); }
        }

        /// <summary>
        /// The exchange is based in Nauru. Nauru, officially the Republic of Nauru is an island country in the South Pacific Ocean, in Micronesia.
        /// </summary>
        public static Location Nauru
        {
            // Text "NR".
            get { return new Location("NR", null); }
        }

        /// <summary>
        /// The exchange is based in Niue. Niue, a self-governing island in domestic affairs but in free association with New Zealand.
        /// </summary>
        public static Location Niue
        {
            // Prints "NU", distinct from the "CA,NU" of the Nunavut property.
            get { return new Location("NU", null); }
        }

        /// <summary>
        /// The exchange is based in New Zealand. New Zealand is an island country in the south-western Pacific Ocean.
        /// </summary>
        public static Location NewZealand
        {
            // Country-only "NZ".
            get { return new Location("NZ", null); }
        }

        /// <summary>
        /// The exchange is based in Oman. Oman, officially the Sultanate of Oman is a country of Arab people in south-west Asia.
        /// </summary>
        public static Location Oman
        {
            // ToString gives "OM".
            get { return new Location("OM", null); }
        }

        /// <summary>
        /// The exchange is based in Panama. Panama, officially the Republic of Panama is the southernmost country of Central America, bordered by Costa Rica, Colombia, the Caribbean Sea and the Pacific Ocean.
        /// </summary>
        public static Location Panama
        {
            // Renders "PA", which differs from the "US,PA" of the Pennsylvania property.
            get { return new Location("PA", null); }
        }

        /// <summary>
        /// The exchange is based in Peru. Peru, officially the Republic of Peru, is a country in western South America.
        /// </summary>
        public static Location Peru
        {
            // Prints "PE", not equal to the "CA,PE" produced by the Prince Edward Island property.
            get { return new Location("PE", null); }
        }

        /// <summary>
        /// The exchange is based in French Polynesia. French Polynesia is an overseas collectivity of French Republic.
        /// </summary>
        public static Location FrenchPolynesia
        {
            // Country-only "PF".
            get { return new Location("PF", null); }
        }

        /// <summary>
        /// The exchange is based in Papua New Guinea. Papua New Guinea, officially the Independent State of Papua New Guinea, is a state in Oceania that comprises the eastern half of the island of New Guinea and its offshore islands in Melanesia, a region of the southwestern Pacific Ocean north of Australia.
        /// </summary>
        public static Location PapuaNewGuinea
        {
            // Text "PG"; hashed from that string.
            get { return new Location("PG", null); }
        }

        /// <summary>
        /// The exchange is based in Philippines. The Philippines, officially the Republic of the Philippines, is an archipelagic country in Southeast Asia in the western Pacific Ocean.
        /// </summary>
        public static Location Philippines
        {
            // A new "PH" object per read.
            get { return new Location("PH", null); }
        }

        /// <summary>
        /// The exchange is based in Pakistan. Pakistan, officially the Islamic Republic of Pakistan, is a country in South Asia.
        /// </summary>
        public static Location Pakistan
        {
            // Renders "PK".
            get { return new Location("PK", null); }
        }

        /// <summary>
        /// The exchange is based in Poland. Poland, officially the Republic of Poland is a country located in Central Europe.
        /// </summary>
        public static Location Poland
        {
            // Null subdivision leaves "PL".
            get { return new Location("PL", null); }
        }

        /// <summary>
        /// The exchange is based in Saint Pierre and Miquelon. Saint Pierre and Miquelon is an overseas collectivity of France located near Newfoundland.
        /// </summary>
        public static Location SaintPierreAndMiquelon
        {
            // ToString yields "PM".
            get { return new Location("PM", null); }
        }

        /// <summary>
        /// The exchange is based in Pitcairn Islands. The Pitcairn Islands are an overseas territory of the United Kingdom located in the South Pacific Ocean.
        /// </summary>
        public static Location Pitcairn
        {
            // Country-only text "PN".
            get { return new Location("PN", null); }
        }

        /// <summary>
        /// The exchange is based in Puerto Rico. Puerto Rico is an unincorporated territory and archipelago of the United States located in the northeast Caribbean, east of the Dominican Republic over the Mona Passage and west of the Virgin Islands across the Virgin Passage.
        /// </summary>
        public static Location PuertoRico
        {
            // Builds "PR"; equal to any Location printing "PR".
            get { return new Location("PR", null); }
        }

        /// <summary>
        /// The exchange is based in the State of Palestine.
        /// </summary>
        public static Location StateOfPalestine
        {
            // Renders "PS".
            get { return new Location("PS", null); }
        }

        /// <summary>
        /// The exchange is based in Portugal. Portugal, officially the Portuguese Republic is a country on the Iberian Peninsula, in Southwestern Europe.
        /// </summary>
        public static Location Portugal
        {
            // Country-only "PT".
            get { return new Location("PT", null); }
        }

        /// <summary>
        /// The exchange is based in Palau. Palau, officially the Republic of Palau is an archipelagic country in the western Pacific Ocean, part of the larger islands group of Oceania, and about half-way between Papua New Guinea and the Philippines.
        /// </summary>
        public static Location Palau
        {
            // ToString returns "PW".
            get { return new Location("PW", null); }
        }

        /// <summary>
        /// The exchange is based in Paraguay. Paraguay, officially the Republic of Paraguay is a landlocked country in South America.
        /// </summary>
        public static Location Paraguay
        {
            // Text "PY" without a comma.
            get { return new Location("PY", null); }
        }

        /// <summary>
        /// The exchange is based in Qatar. Qatar, is an independent emirate occupying the Qatar Peninsula on the northeast coast of the Arabian Peninsula.
        /// </summary>
        public static Location Qatar
        {
            // Each read builds a separate "QA" instance that is equal under Equals.
            get { return new Location("QA", null); }
        }

        /// <summary>
        /// The exchange is based in Reunion. Réunion is a French island, located in the Indian Ocean east of Madagascar. It is a region of France and therefore an integral part of the European Union.
        /// </summary>
        public static Location Reunion
        {
            // Renders "RE".
            get { return new Location("RE", null); }
        }

        /// <summary>
        /// The exchange is based in Romania. Romania is a sovereign state located in south-eastern Europe, bordering the Black Sea.
        /// </summary>
        public static Location Romania
        {
            // Country-only "RO".
            get { return new Location("RO", null); }
        }

        /// <summary>
        /// The exchange is based in Serbia. Serbia, officially the Republic of Serbia is a landlocked country in the Balkan region of Central and Southeastern Europe.
        /// </summary>
        public static Location Serbia
        {
            // Null subdivision gives "RS".
            get { return new Location("RS", null); }
        }

        /// <summary>
        /// The exchange is based in the Russian Federation. Russia, officially the Russian Federation, is a country in Eastern Europe and North Asia. It is the world's largest country, spanning eleven time zones and incorporating a wide range of environments and landforms.
        /// </summary>
        public static Location RussianFederation
        {
            // ToString yields "RU".
            get { return new Location("RU", null); }
        }

        /// <summary>
        /// The exchange is based in Rwanda. Rwanda, officially the Republic of Rwanda is a sovereign state in Central/Eastern Africa.
        /// </summary>
        public static Location Rwanda
        {
            // Text "RW" drives equality and hashing.
            get { return new Location("RW", null); }
        }

        /// <summary>
        /// The exchange is based in Saudi Arabia. Saudi Arabia, officially the Kingdom of Saudi Arabia is a country in Western Asia, constituting the majority of the Arabian Peninsula.
        /// </summary>
        public static Location SaudiArabia
        {
            // Country-only "SA".
            get { return new Location("SA", null); }
        }

        /// <summary>
        /// The exchange is based in Solomon Islands. Solomon Islands is a sovereign state in Melanesia, east of Papua New Guinea, consisting of nearly one thousand islands.
        /// </summary>
        public static Location SolomonIslands
        {
            // Renders "SB".
            get { return new Location("SB", null); }
        }

        /// <summary>
        /// The exchange is based in Seychelles. Seychelles, officially the Republic of Seychelles is an archipelago and country in the Indian Ocean, east of mainland East Africa.
        /// </summary>
        public static Location Seychelles
        {
            // Prints "SC", distinct from the "US,SC" of the South Carolina property.
            get { return new Location("SC", null); }
        }

        /// <summary>
        /// The exchange is based in Sudan. Sudan, officially the Republic of the Sudan is a country in Northeast Africa.
        /// </summary>
        public static Location Sudan
        {
            // Renders "SD", which differs from the "US,SD" produced by the South Dakota property.
            get { return new Location("SD", null); }
        }

        /// <summary>
        /// The exchange is based in Sweden. Sweden, officially the Kingdom of Sweden is a Scandinavian country in Northern Europe.
        /// </summary>
        public static Location Sweden
        {
            // Country-only "SE".
            get { return new Location("SE", null); }
        }

        /// <summary>
        /// The exchange is based in Singapore. Singapore, officially the Republic of Singapore is a sovereign city-state and island country in Southeast Asia.
        /// </summary>
        public static Location Singapore
        {
            // ToString gives "SG".
            get { return new Location("SG", null); }
        }

        /// <summary>
        /// The exchange is based in Saint Helena, Ascension and Tristan da Cunha. Saint Helena, Ascension and Tristan da Cunha is an Overseas Territory of the United Kingdom.
        /// </summary>
        public static Location SaintHelenaAscensionAndTristanDaCunha
        {
            // Builds "SH" with a null subdivision.
            get { return new Location("SH", null); }
        }

        /// <summary>
        /// The exchange is based in Slovenia. Slovenia, officially the Republic of Slovenia is a sovereign state in Central Europe.
        /// </summary>
        public static Location Slovenia
        {
            // Text "SI".
            get { return new Location("SI", null); }
        }

        /// <summary>
        /// The exchange is based in Svalbard and Jan Mayen. Svalbard and Jan Mayen are dependencies of Norway.
        /// </summary>
        public static Location SvalbardAndJanMayen
        {
            // Renders "SJ".
            get { return new Location("SJ", null); }
        }

        /// <summary>
        /// The exchange is based in Slovakia. Slovakia is a landlocked country in Central Europe.
        /// </summary>
        public static Location Slovakia
        {
            // Prints "SK", while the Saskatchewan property prints "CA,SK", so the two stay
            // distinct.
            get { return new Location("SK", null); }
        }

        /// <summary>
        /// The exchange is based in Sierra Leone. Sierra Leone, officially the Republic of Sierra Leone is a country on the southwest coast of West Africa.
        /// </summary>
        public static Location SierraLeone
        {
            // Country-only "SL".
            get { return new Location("SL", null); }
        }

        /// <summary>
        /// The exchange is based in San Marino. San Marino, officially the Republic of San Marino is a microstate in Europe, completely enclosed by Italy. Its origins trace back to the year AD 301, from foundation by a Christian stonemason named Marinus of Rab who fled religious persecution on the island of Rab.
        /// </summary>
        public static Location SanMarino
        {
            // ToString returns "SM".
            get { return new Location("SM", null); }
        }

        /// <summary>
        /// The exchange is based in Senegal. Senegal, officially the Republic of Senegal is a country in West Africa on the Atlantic coast.
        /// </summary>
        public static Location Senegal
        {
            // Text "SN"; hashed from that string.
            get { return new Location("SN", null); }
        }

        /// <summary>
        /// The exchange is based in Somalia. Somalia, officially the Federal Republic of Somalia, is a country in the Horn of Africa.
        /// </summary>
        public static Location Somalia
        {
            // Renders "SO".
            get { return new Location("SO", null); }
        }

        /// <summary>
        /// The exchange is based in Suriname. Suriname, officially the Republic of Suriname is a country in northeastern South America, on the Atlantic coast between French Guiana and Guyana.
        /// </summary>
        public static Location Suriname
        {
            // Null subdivision leaves "SR".
            get { return new Location("SR", null); }
        }

        /// <summary>
        /// The exchange is based in South Sudan. South Sudan is a landlocked country in Africa, bordered by Sudan on the north, Ethiopia to the east, Kenya to the southeast, Uganda to the south, the Democratic Republic of the Congo to the southwest and the Central African Republic to the west. South Sudan became an independent state on 9 July 2011, after its secession from The Sudan.
        /// </summary>
        public static Location SouthSudan
        {
            // Country-only "SS".
            get { return new Location("SS", null); }
        }

        /// <summary>
        /// The exchange is based in Sao Tome and Principe. São Tomé and Príncipe officially the Democratic Republic of São Tomé and Príncipe is a Portuguese-speaking island country of two small archipelago islands in the eastern equatorial Gulf of Guinea, off the northwest coast of Central Africa.
        /// </summary>
        public static Location SaoTomeAndPrincipe
        {
            // ToString yields "ST".
            get { return new Location("ST", null); }
        }

        /// <summary>
        /// The exchange is based in El Salvador. El Salvador, officially the Republic of El Salvador is a sovereign state on the Pacific Ocean in Central America. El Salvador shares land borders with Honduras and Guatemala, while the Pacific Ocean forms the extent of the country's southern boundary.
        /// </summary>
        public static Location ElSalvador
        {
            // Renders "SV".
            get { return new Location("SV", null); }
        }

        /// <summary>
        /// The exchange is based in Sint Maarten. Sint Maarten is the southern, Dutch-administered 40-percent part of the island of Saint Martin in the Leeward Islands in the northeastern Caribbean Sea.
        /// </summary>
        public static Location SintMaarten
        {
            // Text "SX".
            get { return new Location("SX", null); }
        }

        /// <summary>
        /// The exchange is based in Syrian Arab Republic. Syria, officially the Syrian Arab Republic is a sovereign state in Western Asia, bordered by Turkey to the north, Iraq to the east, Jordan to the south, Israel to the southwest, Lebanon to the west, and Mediterranean Sea to the northwest.
        /// </summary>
        public static Location SyrianArabRepublic
        {
            // Country-only "SY".
            get { return new Location("SY", null); }
        }

        /// <summary>
        /// The exchange is based in Swaziland. Swaziland, officially the Kingdom of Swaziland, is a small country of southern Africa, with an area of 17,364 square kilometres.
        /// </summary>
        public static Location Swaziland
        {
            // Builds "SZ" without a subdivision.
            get { return new Location("SZ", null); }
        }

        /// <summary>
        /// The exchange is based in Turks and Caicos Islands. Turks and Caicos Islands are a group of tropical islands in the North Atlantic Ocean, and the southeasternmost islands of the Lucayan Archipelago.
        /// </summary>
        public static Location TurksAndCaicosIslands
        {
            // Renders "TC".
            get { return new Location("TC", null); }
        }

        /// <summary>
        /// The exchange is based in Chad. Chad, officially the Republic of Chad, is a landlocked country in Central Africa.
        /// </summary>
        public static Location Chad
        {
            // ToString gives "TD".
            get { return new Location("TD", null); }
        }

        /// <summary>
        /// The exchange is based in French Southern Territories. The French Southern and Antarctic Lands is an overseas territory of France.
        /// </summary>
        public static Location FrenchSouthernTerritories
        {
            // Country-only "TF".
            get { return new Location("TF", null); }
        }

        /// <summary>
        /// The exchange is based in Togo. Togo, officially the Togolese Republic is a country in West Africa bordered by Ghana to the west, Benin to the east, and Burkina Faso to the north.
        /// </summary>
        public static Location Togo
        {
            // Text "TG".
            get { return new Location("TG", null); }
        }

        /// <summary>
        /// The exchange is based in Thailand. Thailand, officially the Kingdom of Thailand, is a country in mainland Southeast Asia.
        /// </summary>
        public static Location Thailand
        {
            // A new "TH" object per read, equal by Equals.
            get { return new Location("TH", null); }
        }

        /// <summary>
        /// The exchange is based in Tajikistan. Tajikistan, officially the Republic of Tajikistan is a mountainous, landlocked country in Central Asia.
        /// </summary>
        public static Location Tajikistan
        {
            // Renders "TJ".
            get { return new Location("TJ", null); }
        }

        /// <summary>
        /// The exchange is based in Tokelau. Tokelau, a remote dependent territory of New Zealand located in the South Pacific Ocean, comprises three tropical coral atolls. Lying north of Samoa, Tokelau has land area of 10 km2 (4 sq mi) and about 1,400 inhabitants.
        /// </summary>
        public static Location Tokelau
        {
            // Country-only "TK".
            get { return new Location("TK", null); }
        }

        /// <summary>
        /// The exchange is based in Timor Leste. East Timor, officially the Democratic Republic of Timor-Leste is a state in Southeast Asia in the eastern part of the island of Timor, which is located in the Malay Archipelago.
        /// </summary>
        public static Location TimorLeste
        {
            // ToString returns "TL".
            get { return new Location("TL", null); }
        }

        /// <summary>
        /// The exchange is based in Turkmenistan. Turkmenistan is the least populous of the five Central Asian republics.
        /// </summary>
        public static Location Turkmenistan
        {
            // Text "TM".
            get { return new Location("TM", null); }
        }

        /// <summary>
        /// The exchange is based in Tunisia. Tunisia, officially the Tunisian Republic is a country in the Maghreb, in North Africa. The country is bordered by Algeria to the west and Libya to the southeast. It is a country that is culturally and geographically within the MENA and the Arab worlds.
        /// </summary>
        public static Location Tunisia
        {
            // Prints "TN", distinct from the "US,TN" of the Tennessee property.
            get { return new Location("TN", null); }
        }

        /// <summary>
        /// The exchange is based in Tonga. Tonga, officially the Kingdom of Tonga, is a Polynesian sovereign state and archipelago composed of 176 islands of which 45 islands are inhabited.
        /// </summary>
        public static Location Tonga
        {
            // Renders "TO".
            get { return new Location("TO", null); }
        }

        /// <summary>
        /// The exchange is based in Turkey. Turkey, also known by its Turkish name Turkiye, is a country located in both Southeastern Europe and Western Asia.
        /// </summary>
        public static Location Turkey
        {
            // Country-only "TR".
            get { return new Location("TR", null); }
        }

        /// <summary>
        /// The exchange is based in Trinidad and Tobago. Trinidad and Tobago is the southernmost country in the Caribbean.
        /// </summary>
        public static Location TrinidadAndTobago
        {
            // ToString yields "TT".
            get { return new Location("TT", null); }
        }

        /// <summary>
        /// The exchange is based in Tuvalu. Tuvalu is a country composed of islands in the central Pacific Ocean. Geographically, it forms a chain of nine islands that lie north of Fiji.
        /// </summary>
        public static Location Tuvalu
        {
            // Text "TV".
            get { return new Location("TV", null); }
        }

        /// <summary>
        /// The exchange is based in Taiwan. The Republic of China , commonly known as Taiwan is a state in East Asia.
        /// </summary>
        public static Location Taiwan
        {
            // Renders "TW".
            get { return new Location("TW", null); }
        }

        /// <summary>
        /// The exchange is based in Tanzania. Tanzania, officially the United Republic of Tanzania is a country in East Africa, with dependent territories in the Indian Ocean.
        /// </summary>
        public static Location Tanzania
        {
            // Country-only "TZ".
            get { return new Location("TZ", null); }
        }

        /// <summary>
        /// The exchange is based in Ukraine. Ukraine is a country in Eastern Europe, bordering Russia to the northeast and east, Belarus to the northwest, Poland and Slovakia to the west, Hungary and Romania to the southwest, and Moldova to the south. The Black Sea borders Ukraine to the south and southeast, Crimea and the Sea of Azov to the southeast.
        /// </summary>
        public static Location Ukraine
        {
            // Null subdivision leaves "UA".
            get { return new Location("UA", null); }
        }

        /// <summary>
        /// The exchange is based in Uganda. Uganda, officially the Republic of Uganda is a country in East Africa, bordered on the east by Kenya, on the north by South Sudan, on the west by the Democratic Republic of the Congo, on the southwest by Rwanda, and on the south by Tanzania.
        /// </summary>
        public static Location Uganda
        {
            // ToString gives "UG".
            get { return new Location("UG", null); }
        }

        /// <summary>
        /// The exchange is based in United States Minor Outlying Islands. The United States Minor Outlying Islands are nine insular United States territories located in the Pacific.
        /// </summary>
        public static Location UnitedStatesMinorOutlyingIslands
        {
            // Renders "UM", a country-only value, unlike the two-part texts "US,XX" of the state
            // properties.
            get { return new Location("UM", null); }
        }

        /// <summary>
        /// The exchange is based in Uruguay. Uruguay, officially the Oriental Republic of Uruguay is a country in South America, situated on the eastern side of the Uruguay River, which is, along with the Rio de la Plata, Uruguay's natural borders with Argentina.
        /// </summary>
        public static Location Uruguay
        {
            // Text "UY".
            get { return new Location("UY", null); }
        }

        /// <summary>
        /// The exchange is based in Uzbekistan. Uzbekistan, officially the Republic of Uzbekistan is a doubly landlocked country in Central Asia.
        /// </summary>
        public static Location Uzbekistan
        {
            // Country-only "UZ".
            get { return new Location("UZ", null); }
        }

        /// <summary>
        /// The exchange is based in Holy See. Independent city and enclave of Vatican City.
        /// </summary>
        public static Location HolySee
        {
            // Prints "VA", which differs from the "US,VA" of the Virginia property.
            get { return new Location("VA", null); }
        }

        /// <summary>
        /// The exchange is based in Saint Vincent and the Grenadines. Saint Vincent and the Grenadines is a country consisting of a number of northern Grenadine islands in the Windward Islands islands, at the southeastern end of the Caribbean, at the juncture of the boundary between the Atlantic Ocean and the Caribbean Sea.
        /// </summary>
        public static Location SaintVincentAndTheGrenadines
        {
            // Renders "VC".
            get { return new Location("VC", null); }
        }

        /// <summary>
        /// The exchange is based in Venezuela, Bolivarian Republic of. Venezuela, officially the Bolivarian Republic of Venezuela is a country on the northern coast of South America.
        /// </summary>
        public static Location Venezuela
        {
            // ToString returns "VE".
            get { return new Location("VE", null); }
        }

        /// <summary>
        /// The exchange is based in British Virgin Islands. The Virgin Islands are a group of islands in the Caribbean.
        /// </summary>
        public static Location BritishVirginIslands
        {
            // Country-only "VG".
            get { return new Location("VG", null); }
        }

        /// <summary>
        /// The exchange is based in U.S. Virgin Islands. The United States Virgin Islands are an organized, unincorporated territory of the United States, located 40 miles (64 km) east of Puerto Rico, in an archipelago situated between the Caribbean Sea and the Atlantic Ocean.
        /// </summary>
        public static Location USVirginIslands
        {
            // Text "VI".
            get { return new Location("VI", null); }
        }

        /// <summary>
        /// The exchange is based in Vietnam. Vietnam, officially the Socialist Republic of Vietnam is a country located at the eastern edge of mainland Southeast Asia.
        /// </summary>
        public static Location VietNam
        {
            // Renders "VN".
            get { return new Location("VN", null); }
        }

        /// <summary>
        /// The exchange is based in Vanuatu. Vanuatu, officially the Republic of Vanuatu is an independent archipelago of volcanic islands formerly known as the New Hebrides, located in the South Pacific Ocean.
        /// </summary>
        public static Location Vanuatu
        {
            // Country-only "VU".
            get { return new Location("VU", null); }
        }

        /// <summary>
        /// The exchange is based in Wallis and Futuna. Wallis and Futuna is a French island collectivity in the southern Pacific Ocean. It consists of three main volcanic tropical islands and a number of islets, located in Oceania, in the southern Pacific Ocean, around 260 kilometres (160 mi) west of Samoa.
        /// </summary>
        public static Location WallisAndFutuna
        {
            // ToString yields "WF".
            get { return new Location("WF", null); }
        }

        /// <summary>
        /// The exchange is based in Samoa. Samoa, officially the ″Independent State of Samoa″, until July 4, 1997 officially ″Western Samoa″, is a unitary parliamentary democracy.
        /// </summary>
        public static Location Samoa
        {
            // Text "WS".
            get { return new Location("WS", null); }
        }

        /// <summary>
        /// The exchange is based in Yemen. Yemen, officially the Republic of Yemen is a country in Western Asia.
        /// </summary>
        public static Location Yemen
        {
            // Renders "YE".
            get { return new Location("YE", null); }
        }

        /// <summary>
        /// The exchange is based in Mayotte. Mayotte is an overseas department of France located off northwest Madagascar in the Indian Ocean.
        /// </summary>
        public static Location Mayotte
        {
            // Prints "YT", distinct from the "CA,YT" of the Yukon property.
            get { return new Location("YT", null); }
        }

        /// <summary>
        /// The exchange is based in South Africa. South Africa, officially the Republic of South Africa, is a country located at the southern tip of the African continent.
        /// </summary>
        public static Location SouthAfrica
        {
            // Country-only "ZA".
            get { return new Location("ZA", null); }
        }

        /// <summary>
        /// The exchange is based in Zambia. Zambia officially the Republic of Zambia is a landlocked country in central southern Africa.
        /// </summary>
        public static Location Zambia
        {
            // Renders "ZM".
            get { return new Location("ZM", null); }
        }

        /// <summary>
        /// The exchange is based in Zimbabwe. Zimbabwe, officially the Republic of Zimbabwe is a landlocked country in Southeast Africa between the Zambezi and Limpopo Rivers, bordered by South Africa to the south, Botswana to the west, Zambia to the north, and Mozambique to the east.
        /// </summary>
        public static Location Zimbabwe
        {
            // ToString gives "ZW".
            get { return new Location("ZW", null); }
        }

        #region Canada locations
        /// <summary>
        /// Every property here uses country "CA" with a province or territory code, so each renders
        /// as "CA,XX"; because the country part is included, these never equal country-only values
        /// that share the second code.
        /// </summary>
        public class Canada
        {
            /// <summary>
            /// The exchange is based in Alberta. Capital: Edmonton.
            /// </summary>
            public static Location Alberta
            {
                // Country "CA" with subdivision "AB" renders as "CA,AB", the text both Equals and
                // GetHashCode use.
                get { return new Location("CA", "AB"); }
            }

            /// <summary>
            /// The exchange is based in British Columbia. Capital: Victoria.
            /// </summary>
            public static Location BritishColumbia
            {
                // Text "CA,BC"; a new instance on every read.
                get { return new Location("CA", "BC"); }
            }

            /// <summary>
            /// The exchange is based in Manitoba. Capital: Winnipeg.
            /// </summary>
            public static Location Manitoba
            {
                // Renders "CA,MB".
                get { return new Location("CA", "MB"); }
            }

            /// <summary>
            /// The exchange is based in New Brunswick. Capital: Fredericton.
            /// </summary>
            public static Location NewBrunswick
            {
                // Text "CA,NB"; equal to any Location printing the same.
                get { return new Location("CA", "NB"); }
            }

            /// <summary>
            /// The exchange is based in Newfoundland and Labrador. Capital: St. John's.
            /// </summary>
            public static Location NewfoundlandAndLabrador
            {
                // Renders "CA,NL", which is not equal to the country-only "NL".
                get { return new Location("CA", "NL"); }
            }

            /// <summary>
            /// The exchange is based in Nova Scotia. Capital: Halifax.
            /// </summary>
            public static Location NovaScotia
            {
                // Text "CA,NS".
                get { return new Location("CA", "NS"); }
            }

            /// <summary>
            /// The exchange is based in the Northwest Territories. Capital: Yellowknife.
            /// </summary>
            public static Location NorthwestTerritories
            {
                // Renders "CA,NT".
                get { return new Location("CA", "NT"); }
            }

            /// <summary>
            /// The exchange is based in Nunavut. Capital: Iqaluit.
            /// </summary>
            public static Location Nunavut
            {
                // Text "CA,NU", distinct from the country-only "NU".
                get { return new Location("CA", "NU"); }
            }

            /// <summary>
            /// The exchange is based in Ontario. Capital: Toronto.
            /// </summary>
            public static Location Ontario
            {
                // Renders "CA,ON".
                get { return new Location("CA", "ON"); }
            }

            /// <summary>
            /// The exchange is based in Prince Edward Island. Capital: Charlottetown.
            /// </summary>
            public static Location PrinceEdwardIsland
            {
                // Text "CA,PE", not equal to the country-only "PE".
                get { return new Location("CA", "PE"); }
            }

            /// <summary>
            /// The exchange is based in Quebec. Capital: Quebec City.
            /// </summary>
            public static Location Quebec
            {
                // Renders "CA,QC".
                get { return new Location("CA", "QC"); }
            }

            /// <summary>
            /// The exchange is based in Saskatchewan. Capital: Regina.
            /// </summary>
            public static Location Saskatchewan
            {
                // Text "CA,SK", distinct from the country-only "SK".
                get { return new Location("CA", "SK"); }
            }

            /// <summary>
            /// The exchange is based in Yukon. Capital: Whitehorse.
            /// </summary>
            public static Location Yukon
            {
                // Renders "CA,YT", which differs from the country-only "YT".
                get { return new Location("CA", "YT"); }
            }
        }
        #endregion


        #region  United States of America locations
        /// <summary>
        /// Every property here uses country "US" with a state or district code, so each renders as
        /// "US,XX" and never equals a country-only Location that shares the second code.
        /// </summary>
        public class UnitedStatesOfAmerica
        {
            /// <summary>
            /// The exchange is based in the state of Alaska. Capital: Juneau.
            /// </summary>
            public static Location Alaska
            {
                // Country "US" with subdivision "AK" gives "US,AK", which is used for equality and
                // hashing.
                get { return new Location("US", "AK"); }
            }

            /// <summary>
            /// The exchange is based in the state of Alabama. Capital: Montgomery.
            /// </summary>
            public static Location Alabama
            {
                // Renders "US,AL", not equal to the country-only "AL".
                get { return new Location("US", "AL"); }
            }

            /// <summary>
            /// The exchange is based in the state of Arkansas. Capital: Little Rock.
            /// </summary>
            public static Location Arkansas
            {
                // Text "US,AR", distinct from the country-only "AR".
                get { return new Location("US", "AR"); }
            }

            /// <summary>
            /// The exchange is based in the state of Arizona. Capital: Phoenix.
            /// </summary>
            public static Location Arizona
            {
                // Renders "US,AZ", which differs from the country-only "AZ".
                get { return new Location("US", "AZ"); }
            }

            /// <summary>
            /// The exchange is based in the state of California. Capital: Sacramento.
            /// </summary>
            public static Location California
            {
                // Text "US,CA"; the country part comes first, so it cannot collide with Canada's
                // "CA,XX" values.
                get { return new Location("US", "CA"); }
            }

            /// <summary>
            /// The exchange is based in the state of Colorado. Capital: Denver.
            /// </summary>
            public static Location Colorado
            {
                // Renders "US,CO", not the country-only "CO".
                get { return new Location("US", "CO"); }
            }

            /// <summary>
            /// The exchange is based in the state of Connecticut. Capital: Hartford.
            /// </summary>
            public static Location Connecticut
            {
                // Text "US,CT".
                get { return new Location("US", "CT"); }
            }

            /// <summary>
            /// The exchange is based in the District of Columbia. Capital: Washington, D.C.
            /// </summary>
            public static Location DistrictOfColumbia
            {
                // Renders "US,DC".
                get { return new Location("US", "DC"); }
            }

            /// <summary>
            /// The exchange is based in the state of Delaware. Capital: Dover.
            /// </summary>
            public static Location Delaware
            {
                // Text "US,DE", distinct from the country-only "DE".
                get { return new Location("US", "DE"); }
            }

            /// <summary>
            /// The exchange is based in the state of Florida. Capital: Tallahassee.
            /// </summary>
            public static Location Florida
            {
                // Renders "US,FL".
                get { return new Location("US", "FL"); }
            }

            /// <summary>
            /// The exchange is based in the state of Georgia. Capital: Atlanta.
            /// </summary>
            public static Location Georgia
            {
                // Text "US,GA", which differs from the country-only "GA" and from "GE".
                get { return new Location("US", "GA"); }
            }

            /// <summary>
            /// The exchange is based in the state of Hawaii. Capital: Honolulu.
            /// </summary>
            public static Location Hawaii
            {
                // Renders "US,HI".
                get { return new Location("US", "HI"); }
            }

            /// <summary>
            /// The exchange is based in the state of Iowa. Capital: Des Moines.
            /// </summary>
            public static Location Iowa
            {
                // Text "US,IA".
                get { return new Location("US", "IA"); }
            }

            /// <summary>
            /// The exchange is based in the state of Idaho. Capital: Boise.
            /// </summary>
            public static Location Idaho
            {
                // Renders "US,ID", not equal to the country-only "ID".
                get { return new Location("US", "ID"); }
            }

            /// <summary>
            /// The exchange is based in the state of Illinois. Capital: Springfield.
            /// </summary>
            public static Location Illinois
            {
                // Text "US,IL", distinct from the country-only "IL".
                get { return new Location("US", "IL"); }
            }

            /// <summary>
            /// The exchange is based in the state of Indiana. Capital: Indianapolis.
            /// </summary>
            public static Location Indiana
            {
                // Renders "US,IN", which differs from the country-only "IN".
                get { return new Location("US", "IN"); }
            }

            /// <summary>
            /// The exchange is based in the state of Kansas. Capital: Topeka.
            /// </summary>
            public static Location Kansas
            {
                // Text "US,KS".
                get { return new Location("US", "KS"); }
            }

            /// <summary>
            /// The exchange is based in the state of Kentucky. Capital: Frankfort.
            /// </summary>
            public static Location Kentucky
            {
                // Renders "US,KY", not the country-only "KY".
                get { return new Location("US", "KY"); }
            }

            /// <summary>
            /// The exchange is based in the state of Louisiana. Capital: Baton Rouge.
            /// </summary>
            public static Location Louisiana
            {
                // Text "US,LA", distinct from the country-only "LA".
                get { return new Location("US", "LA"); }
            }

            /// <summary>
            /// The exchange is based in the state of Massachusetts. Capital: Boston.
            /// </summary>
            public static Location Massachusetts
            {
                // Renders "US,MA", not equal to the country-only "MA".
                get { return new Location("US", "MA"); }
            }

            /// <summary>
            /// The exchange is based in the state of Maryland. Capital: Annapolis.
            /// </summary>
            public static Location Maryland
            {
                // Text "US,MD", which differs from the country-only "MD".
                get { return new Location("US", "MD"); }
            }

            /// <summary>
            /// The exchange is based in the state of Maine. Capital: Augusta.
            /// </summary>
            public static Location Maine
            {
                // Renders "US,ME", distinct from the country-only "ME".
                get { return new Location("US", "ME"); }
            }

            /// <summary>
            /// The exchange is based in the state of Michigan. Capital: Lansing.
            /// </summary>
            public static Location Michigan
            {
                // Text "US,MI".
                get { return new Location("US", "MI"); }
            }

            /// <summary>
            /// The exchange is based in the state of Minnesota. Capital: St. Paul.
            /// </summary>
            public static Location Minnesota
            {
                // Renders "US,MN", not equal to the country-only "MN".
                get { return new Location("US", "MN"); }
            }

            /// <summary>
            /// The exchange is based in the state of Missouri. Capital: Jefferson City.
            /// </summary>
            public static Location Missouri
            {
                // Text "US,MO", which differs from the country-only "MO".
                get { return new Location("US", "MO"); }
            }

            /// <summary>
            /// The exchange is based in the state of Mississippi. Capital: Jackson.
            /// </summary>
            public static Location Mississippi
            {
                // Renders "US,MS", distinct from the country-only "MS".
                get { return new Location("US", "MS"); }
            }

            /// <summary>
            /// The exchange is based in the state of Montana. Capital: Helena.
            /// </summary>
            public static Location Montana
            {
                // Text "US,MT", not the country-only "MT".
                get { return new Location("US", "MT"); }
            }

            /// <summary>
            /// The exchange is based in the state of North Carolina. Capital: Raleigh.
            /// </summary>
            public static Location NorthCarolina
            {
                // Renders "US,NC", which differs from the country-only "NC".
                get { return new Location("US", "NC"); }
            }

            /// <summary>
            /// The exchange is based in the state of North Dakota. Capital: Bismarck.
            /// </summary>
            public static Location NorthDakota
            {
                // Text "US,ND".
                get { return new Location("US", "ND"); }
            }

            /// <summary>
            /// The exchange is based in the state of Nebraska. Capital: Lincoln.
            /// </summary>
            public static Location Nebraska
            {
                // Renders "US,NE", distinct from the country-only "NE".
                get { return new Location("US", "NE"); }
            }

            /// <summary>
            /// The exchange is based in the state of New Hampshire. Capital: Concord.
            /// </summary>
            public static Location NewHampshire
            {
                // Text "US,NH".
                get { return new Location("US", "NH"); }
            }

            /// <summary>
            /// The exchange is based in the state of New Jersey. Capital: Trenton.
            /// </summary>
            public static Location NewJersey
            {
                // Renders "US,NJ".
                get { return new Location("US", "NJ"); }
            }

            /// <summary>
            /// The exchange is based in the state of New Mexico. Capital: Santa Fe.
            /// </summary>
            public static Location NewMexico
            {
                // Text "US,NM".
                get { return new Location("US", "NM"); }
            }

            /// <summary>
            /// The exchange is based in the state of Nevada. Capital: Carson City.
            /// </summary>
            public static Location Nevada
            {
                // Renders "US,NV".
                get { return new Location("US", "NV"); }
            }

            /// <summary>
            /// The exchange is based in the state of New York. Capital: Albany.
            /// </summary>
            public static Location NewYork
            {
                // Text "US,NY"; a fresh instance per read, equal by Equals.
                get { return new Location("US", "NY"); }
            }

            /// <summary>
            /// The exchange is based in the state of Ohio. Capital: Columbus.
            /// </summary>
            public static Location Ohio
            {
                // Renders "US,OH".
                get { return new Location("US", "OH"); }
            }

            /// <summary>
            /// The exchange is based in the state of Oklahoma. Capital: Oklahoma City.
            /// </summary>
            public static Location Oklahoma
            {
                // Text "US,OK".
                get { return new Location("US", "OK"); }
            }

            /// <summary>
            /// The exchange is based in the state of Oregon. Capital: Salem.
            /// </summary>
            public static Location Oregon
            {
                // Renders "US,OR".
                get { return new Location("US", "OR"); }
            }

            /// <summary>
            /// The exchange is based in the state of Pennsylvania. Capital: Harrisburg.
            /// </summary>
            public static Location Pennsylvania
            {
                // Text "US,PA", not equal to the country-only "PA".
                get { return new Location("US", "PA"); }
            }

            /// <summary>
            /// The exchange is based in the state of Rhode Island. Capital: Providence.
            /// </summary>
            public static Location RhodeIsland
            {
                // Renders "US,RI".
                get { return new Location("US", "RI"); }
            }

            /// <summary>
            /// The exchange is based in the state of South Carolina. Capital: Columbia.
            /// </summary>
            public static Location SouthCarolina
            {
                // Text "US,SC", distinct from the country-only "SC".
                get { return new Location("US", "SC"); }
            }

            /// <summary>
            /// The exchange is based in the state of South Dakota. Capital: Pierre.
            /// </summary>
            public static Location SouthDakota
            {
                // Renders "US,SD", which differs from the country-only "SD".
                get { return new Location("US", "SD"); }
            }

            /// <summary>
            /// The exchange is based in the state of Tennessee. Capital: Nashville.
            /// </summary>
            public static Location Tennessee
            {
                // Text "US,TN", not the country-only "TN".
                get { return new Location("US", "TN"); }
            }

            /// <summary>
            /// The exchange is based in the state of Texas. Capital: Austin.
            /// </summary>
            public static Location Texas
            {
                // Renders "US,TX".
                get { return new Location("US", "TX"); }
            }

            /// <summary>
            /// The exchange is based in the state of Utah. Capital: Salt Lake City.
            /// </summary>
            public static Location Utah
            {
                // Text "US,UT".
                get { return new Location("US", "UT"); }
            }

            /// <summary>
            /// The exchange is based in the state of Virginia. Capital: Richmond.
            /// </summary>
            public static Location Virginia
            {
                // Renders "US,VA", distinct from the country-only "VA".
                get { return new Location("US", "VA"); }
            }

            /// <summary>
            /// The exchange is based in the state of Vermont. Capital: Montpelier.
            /// </summary>
            public static Location Vermont
            {
                // Text "US,VT".
                get { return new Location("US", "VT"); }
            }

            /// <summary>
            /// The exchange is based in the state of Washington. Capital: Olympia.
            /// </summary>
            public static Location Washington
            {
                // Renders "US,WA".
                get { return new Location("US", "WA"); }
            }

            /// <summary>
            /// The exchange is based in the state of Wisconsin. Capital: Madison.
            /// </summary>
            public static Location Wisconsin
            {
                // Text "US,WI".
                get { return new Location("US", "WI"); }
            }

            /// <summary>
            /// The exchange is based in the state of West Virginia. Capital: Charleston.
            /// </summary>
            public static Location WestVirginia
            {
                // Renders "US,WV".
                get { return new Location("US", "WV"); }
            }

            /// <summary>
            /// The exchange is based in the state of Wyoming. Capital: Cheyenne.
            /// </summary>
            public static Location Wyoming
            {
                // Text "US,WY"; hashed from that string.
                get { return new Location("US", "WY"); }
            }
        }
        #endregion
    }
}
